using TMPro;
using UnityEngine;

/// <summary>
/// A text whose colour gradient comes from an asset bundle, loaded on request.
/// </summary>
public class UITextMeshAssetRef : MonoBehaviour
{
    public TMP_Text text;

    public AssetBundleObject<TMP_ColorGradient> colorGradient = new AssetBundleObject<TMP_ColorGradient>();

    /// <summary>
    /// True while a gradient is referenced that the text does not use yet.
    /// </summary>
    public bool NeedLoad()
    {
        return !string.IsNullOrEmpty(colorGradient.m_Source) && text.colorGradientPreset != colorGradient.GetSource();
    }

    public void LoadObject()
    {
        text.colorGradientPreset = colorGradient.GetSource();
    }
}
