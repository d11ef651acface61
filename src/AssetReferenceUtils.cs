using UnityEngine;

/// <summary>
/// Loading of the bundle assets that UI elements reference by name.
/// </summary>
public static class AssetReferenceUtils
{
    /// <summary>
    /// Loads the sprite and text asset references on root and its children, inactive ones
    /// included, that have not loaded yet.
    /// </summary>
    public static void LoadAssets(GameObject root)
    {
        foreach (UISpriteAssetReference reference in root.GetComponentsInChildren<UISpriteAssetReference>(true))
        {
            if (reference.NeedLoad())
            {
                reference.LoadObject();
            }
        }
        foreach (UITextMeshAssetRef reference in root.GetComponentsInChildren<UITextMeshAssetRef>(true))
        {
            if (reference.NeedLoad())
            {
                reference.LoadObject();
            }
        }
    }
}
