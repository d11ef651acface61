/*
 * Adds a create-menu entry for a sprite list asset with no members.
 */
using UnityEngine;

namespace Match3Engine.Builder.Resource
{
    [CreateAssetMenu(menuName = "Match3/Builder/ToyBoxResources")]
    public class ToyBoxResources : SpriteListResource
    {
    }
}
