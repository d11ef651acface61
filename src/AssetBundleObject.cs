using System;
using UnityEngine;

/// <summary>
/// A serialized reference to an asset inside an asset bundle: the bundle, the asset's path in it
/// and the asset's name. The asset is loaded on the first GetSource and kept.
/// </summary>
[Serializable]
public class AssetBundleObject<T> where T : UnityEngine.Object
{
    public string name;
    public string m_Bundle;
    public string m_Source;

    [NonSerialized]
    private T m_Asset;

    /// <summary>
    /// Null when no source path is set or the bundle has no such asset.
    /// </summary>
    public T GetSource()
    {
        if (m_Asset == null && !string.IsNullOrEmpty(m_Source))
        {
            m_Asset = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<T>(m_Bundle, m_Source);
        }
        return m_Asset;
    }
}
