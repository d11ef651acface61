/*
 * Defines two serializable records that pair a SpriteDirection with sprites. SpriteResource holds
 * a single sprite. SpriteResourceSheet holds an array of sprites indexed by color number, and
 * GetSprite throws IndexOutOfRangeException for a color outside the array. Both expose their
 * serialized fields only through getters.
 */
using System;
using UnityEngine;

namespace Match3Engine.Builder.Resource
{
    [Serializable]
    public class SpriteResource
    {
        [SerializeField] private SpriteDirection direction;
        [SerializeField] private Sprite sprite;
        
        public SpriteDirection GetDirection()
        {
            return direction;
        }

        public Sprite GetSprite()
        {
            return sprite;
        }
    }

    [Serializable]
    [CreateAssetMenu(menuName = "Match3/Builder/SpriteResourceSheet")]
    public class SpriteResourceSheet
    {
        [SerializeField] private SpriteDirection direction;
        [SerializeField] private Sprite[] sprites;

        public SpriteDirection GetDirection()
        {
            return direction;
        }

        public Sprite GetSprite(int color)
        {
            return sprites[color];
        }
    }
}
