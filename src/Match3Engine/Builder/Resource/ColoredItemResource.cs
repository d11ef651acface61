/*
 * Asset with a serialized sprite list. GetSpriteByID returns the sprite at index id and throws
 * when id is outside the list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine.Builder.Resource
{
    [CreateAssetMenu(menuName = "Match3/Builder/ColoredItemResource")]
    public class ColoredItemResource : ScriptableObject
    {
        [SerializeField]
        protected List<Sprite> m_Sprites;

        public Sprite GetSpriteByID(int id)
        {
            return m_Sprites[id];
        }
    }
}
