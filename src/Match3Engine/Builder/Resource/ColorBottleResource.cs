/*
 * Asset holding four separate sprite arrays for bottle parts, each indexed by a color number.
 * Every getter returns the element at that index. Because the arrays are independent, each may
 * have a different length. A color outside an array's range throws IndexOutOfRangeException.
 */
using UnityEngine;

namespace Match3Engine.Builder.Resource
{
    public class ColorBottleResource : ScriptableObject
    {
        [SerializeField] private Sprite[] liquid;
        [SerializeField] private Sprite[] liquidTop;
        [SerializeField] private Sprite[] bottleTop;
        [SerializeField] private Sprite[] bottleLabel;
        
        public Sprite GetLiquid(int color)
        {
            return liquid[color];
        }

        public Sprite GetLiquidTop(int color)
        {
            return liquidTop[color];
        }
        
        public Sprite GetBottleTop(int color)
        {
            return bottleTop[color];
        }
        
        public Sprite GetLabel(int color)
        {
            return bottleLabel[color];
        }
    }
}
