using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An image whose sprite comes from an asset bundle, loaded on request.
/// </summary>
public class UISpriteAssetReference : MonoBehaviour
{
    public Image image;

    public AssetBundleSprite sprite = new AssetBundleSprite();

    /// <summary>
    /// True while a sprite is referenced that the image does not show yet.
    /// </summary>
    public bool NeedLoad()
    {
        return !string.IsNullOrEmpty(sprite.m_Source) && image.sprite != sprite.GetSource();
    }

    public void LoadObject()
    {
        image.sprite = sprite.GetSource();
    }
}
