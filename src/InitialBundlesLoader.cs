using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Loads the bundles the game needs before it starts, one bundle a frame, on the coroutines of
/// AssetBundlesLoader. A bundle without a folder in this build is skipped and stays unloaded.
/// </summary>
public class InitialBundlesLoader
{
    /// <summary>
    /// The bundles loaded at start and checked again by UpdateBundles.
    /// </summary>
    public static readonly string[] InitialBundles =
    {
        AssetBundlesLoader.SETTINGS_BUNDLE,
        AssetBundlesLoader.QUESTS_BUNDLE,
        AssetBundlesLoader.ACTIONS_BUNDLE,
        AssetBundlesLoader.MATCH3_BUNDLE,
        "commonresources",
        "characters",
        "locations",
        "uibundle",
        "audio"
    };

    /// <summary>
    /// Raised once, when the initial bundles have loaded.
    /// </summary>
    public event Action OnLoaded;

    private bool m_Loading;
    private int m_Total;
    private int m_Done;

    public bool InLoadingBundles()
    {
        return m_Loading;
    }

    /// <summary>
    /// Share of the current run's bundles already loaded, from 0 to 1; 1 when nothing is loading.
    /// </summary>
    public float GetProgressValue()
    {
        if (!m_Loading || m_Total == 0)
        {
            return 1f;
        }
        return (float)m_Done / m_Total;
    }

    /// <summary>
    /// Size in bytes of the files of every initial bundle present in the build.
    /// </summary>
    public int GetBundlesTotalSize()
    {
        long size = 0;
        foreach (string bundle in InitialBundles)
        {
            string path = AssetBundlesLoader.GetBundlePath(bundle);
            if (!Directory.Exists(path))
            {
                continue;
            }
            foreach (string file in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
            {
                size += new FileInfo(file).Length;
            }
        }
        return (int)Math.Min(size, int.MaxValue);
    }

    /// <summary>
    /// startCallback runs at once; loadedCallback and then OnLoaded run after the last bundle.
    /// </summary>
    public void LoadInitialBundles(Action startCallback, Action loadedCallback)
    {
        MonoSingleton<AssetBundlesLoader>.Instance.StartCoroutine(LoadRoutine(startCallback, loadedCallback, true));
    }

    /// <summary>
    /// Loads the initial bundles that are not loaded now, such as ones unloaded after use. A call
    /// made while bundles are loading starts after that run.
    /// </summary>
    public void UpdateBundles(Action startCallback, Action loadedCallback)
    {
        MonoSingleton<AssetBundlesLoader>.Instance.StartCoroutine(LoadRoutine(startCallback, loadedCallback, false));
    }

    private IEnumerator LoadRoutine(Action startCallback, Action loadedCallback, bool initial)
    {
        while (m_Loading)
        {
            yield return null;
        }

        AssetBundlesLoader loader = MonoSingleton<AssetBundlesLoader>.Instance;
        List<string> bundles = new List<string>();
        foreach (string bundle in InitialBundles)
        {
            if (!loader.IsAssetBundleLoaded(bundle))
            {
                bundles.Add(bundle);
            }
        }

        m_Loading = true;
        m_Total = bundles.Count;
        m_Done = 0;
        EventHelper.SafeCall(startCallback);

        foreach (string bundle in bundles)
        {
            yield return null;
            loader.LoadAssetBundle(bundle);
            m_Done++;
        }
        yield return null;

        m_Loading = false;
        EventHelper.SafeCall(loadedCallback);
        if (initial)
        {
            EventHelper.SafeCall(OnLoaded);
        }
    }
}
