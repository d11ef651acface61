/*
 * Asset type exposing one public sprite array. The resource subclasses here only add their own
 * create-menu entries.
 */
using UnityEngine;

namespace Match3Engine.Builder.Resource
{
    [CreateAssetMenu(menuName = "Match3/Builder/SpriteListResource")]
    public class SpriteListResource : ScriptableObject
    {
        public Sprite[] sprites;
    }
}
