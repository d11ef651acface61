using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Assets of one kind looked up by name; each entry points at its asset in a bundle.
/// </summary>
public class AssetDataBase<T> : ScriptableObject where T : Object
{
    public List<AssetBundleObject<T>> assets = new List<AssetBundleObject<T>>();

    /// <summary>
    /// Null when no entry has the name.
    /// </summary>
    public T GetAsset(string assetName)
    {
        AssetBundleObject<T> entry = assets.Find(x => x.name == assetName);
        return entry != null ? entry.GetSource() : null;
    }
}
