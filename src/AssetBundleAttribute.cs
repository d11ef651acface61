using UnityEngine;

/// <summary>
/// Marks a string field that names an asset bundle. guidField names the field that keeps the
/// editor's id of the referenced asset.
/// </summary>
public class AssetBundleAttribute : PropertyAttribute
{
    public readonly string guidField;

    public AssetBundleAttribute(string guidField)
    {
        this.guidField = guidField;
    }
}
