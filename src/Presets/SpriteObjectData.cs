using System;

namespace Presets
{
    /// <summary>
    /// A sprite from an asset bundle and where it is placed.
    /// </summary>
    [Serializable]
    public class SpriteObjectData
    {
        public AssetBundleSprite sprite = new AssetBundleSprite();
        public RectTransformData position = new RectTransformData();

        public static void CopySpriteReferenceFromData(UISpriteAssetReference reference, SpriteObjectData data)
        {
            reference.sprite = data.sprite;
        }
    }
}
