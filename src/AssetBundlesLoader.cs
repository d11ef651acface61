using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Assets.Scripts.Cutscene;
using Assets.Scripts.Quests;
using Business;
using Match3Engine;
using Match3Level;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// The game's asset bundles. In this build a bundle is a folder of the Resources folder: the asset
/// at path P of bundle B is the resource "B/P". A bundle counts as loaded once its folder has been
/// found; assets load from it synchronously. A ScriptableObject asset whose JSON names its class in
/// "$type" is a node graph and is built by NodeAssetReader, once per path.
/// </summary>
public class AssetBundlesLoader : MonoSingleton<AssetBundlesLoader>
{
    public const string SETTINGS_BUNDLE = "settings";
    public const string MATCH3_BUNDLE = "match3";
    public const string ACTIONS_BUNDLE = "actions";
    public const string QUESTS_BUNDLE = "quests";

    private const string TYPE_KEY = "$type";

    private readonly HashSet<string> m_LoadedBundles = new HashSet<string>();

    private readonly Dictionary<string, ScriptableObject> m_Nodes = new Dictionary<string, ScriptableObject>();

    /// <summary>
    /// The folder of a bundle in the build's Resources folder.
    /// </summary>
    public static string GetBundlePath(string bundleName)
    {
        return Path.Combine(Application.dataPath, "Resources", bundleName);
    }

    public bool IsAssetBundleLoaded(string bundleName)
    {
        return m_LoadedBundles.Contains(bundleName);
    }

    /// <summary>
    /// Marks the bundle loaded when its folder exists; false when there is no such bundle.
    /// </summary>
    public bool LoadAssetBundle(string bundleName)
    {
        if (m_LoadedBundles.Contains(bundleName))
        {
            return true;
        }
        if (string.IsNullOrEmpty(bundleName) || !Directory.Exists(GetBundlePath(bundleName)))
        {
            return false;
        }
        m_LoadedBundles.Add(bundleName);
        return true;
    }

    /// <summary>
    /// Forgets a loaded bundle. Assets already taken from it stay usable.
    /// </summary>
    public void UnloadAssetBundle(string bundleName)
    {
        m_LoadedBundles.Remove(bundleName);
    }

    /// <summary>
    /// Loads the bundle over the next frame, then calls callback; with unloadAfterCallback the
    /// bundle is unloaded again once the callback has run. A missing bundle is logged and the
    /// callback is not called.
    /// </summary>
    public void LoadAssetBundleWithCallback(string bundleName, bool unloadAfterCallback, Action callback)
    {
        StartCoroutine(LoadAssetBundleRoutine(bundleName, unloadAfterCallback, callback));
    }

    private IEnumerator LoadAssetBundleRoutine(string bundleName, bool unloadAfterCallback, Action callback)
    {
        yield return null;
        if (!LoadAssetBundle(bundleName))
        {
            Debug.LogErrorFormat("Asset bundle {0} not found", bundleName);
            yield break;
        }
        EventHelper.SafeCall(callback);
        if (unloadAfterCallback)
        {
            UnloadAssetBundle(bundleName);
        }
    }

    /// <summary>
    /// The asset at assetName in the bundle, or null. logIfMissing reports an asset that is not
    /// there.
    /// </summary>
    public T GetBundleAssetByName<T>(string bundleName, string assetName, bool logIfMissing = false) where T : UnityEngine.Object
    {
        T asset = LoadFromBundle<T>(bundleName, assetName);
        if (asset == null && logIfMissing)
        {
            Debug.LogErrorFormat("Asset {0} not found in bundle {1}", assetName, bundleName);
        }
        return asset;
    }

    /// <summary>
    /// The asset name in folder of the bundle. extension is the asset's file type in the bundle;
    /// the Resources folders find assets by name alone. With destroy the bundle is unloaded once
    /// the asset is taken.
    /// </summary>
    public T GetResourceAsset<T>(string bundleName, string folder, string name, string extension = "png", bool destroy = false) where T : UnityEngine.Object
    {
        T asset = LoadFromBundle<T>(bundleName, CombinePath(folder, name));
        if (destroy)
        {
            UnloadAssetBundle(bundleName);
        }
        return asset;
    }

    public T GetSettingsAsset<T>(string bundleName, string folder, string name, string extension) where T : UnityEngine.Object
    {
        return LoadFromBundle<T>(bundleName, CombinePath(folder, name));
    }

    public BoostersSettings GetBoosterSettings()
    {
        return GetSettingsAsset<BoostersSettings>(SETTINGS_BUNDLE, null, "BoostersSettings", "asset");
    }

    public LevelBoostersSettingsPack GetLevelBoosterSettingsPack()
    {
        return GetSettingsAsset<LevelBoostersSettingsPack>(SETTINGS_BUNDLE, null, "LevelBoostersSettingsPack", "asset");
    }

    public SpecialEventSettings GetSpecialEventsSettings()
    {
        return GetSettingsAsset<SpecialEventSettings>(SETTINGS_BUNDLE, null, "SpecialEventSettings", "asset");
    }

    public TaskDataBase GetTaskSettings()
    {
        return GetSettingsAsset<TaskDataBase>(SETTINGS_BUNDLE, null, "TaskDataBase", "asset");
    }

    public QuestsDatabase GetQuestsDatabase()
    {
        return GetSettingsAsset<QuestsDatabase>(QUESTS_BUNDLE, null, "QuestsDatabase", "asset");
    }

    /// <summary>
    /// A bundleName of null means the settings bundle.
    /// </summary>
    public BusinessSettings GetBusinessPackSettingsAsset(string bundleName, string name)
    {
        return GetSettingsAsset<BusinessSettings>(bundleName ?? SETTINGS_BUNDLE, null, name, "asset");
    }

    /// <summary>
    /// A product list text; a bundleName of null means the settings bundle.
    /// </summary>
    public TextAsset GetAdditionalProductsData(string bundleName, string name)
    {
        return LoadFromBundle<TextAsset>(bundleName ?? SETTINGS_BUNDLE, name);
    }

    /// <summary>
    /// A text of the match-3 data, such as Levels/Match3Levels; a bundleName of null means the
    /// match-3 bundle.
    /// </summary>
    public TextAsset GetMatch3TextData(string bundleName, string path)
    {
        return LoadFromBundle<TextAsset>(bundleName ?? MATCH3_BUNDLE, path);
    }

    /// <summary>
    /// Reads the level XML at path of the match-3 bundle; null when there is none.
    /// </summary>
    public LevelData GetMatch3LevelData(string bundleName, string path)
    {
        TextAsset xml = GetMatch3TextData(bundleName, path);
        if (xml == null)
        {
            return null;
        }
        return new LevelLoaderXML(new MemoryStream(xml.bytes)).Load<LevelData>();
    }

    /// <summary>
    /// A cutscene or character action asset, name in the folder of the actions bundle.
    /// </summary>
    public ScriptableObject GetActionAsset(string folder, string name)
    {
        return LoadFromBundle<ScriptableObject>(ACTIONS_BUNDLE, CombinePath(folder, name));
    }

    private T LoadFromBundle<T>(string bundleName, string assetPath) where T : UnityEngine.Object
    {
        if (string.IsNullOrEmpty(assetPath))
        {
            return null;
        }
        if (!string.IsNullOrEmpty(bundleName))
        {
            LoadAssetBundle(bundleName);
        }
        return LoadAsset<T>(CombinePath(bundleName, assetPath));
    }

    /// <summary>
    /// Loads a resource; node graphs are read with NodeAssetReader and kept by path.
    /// </summary>
    public T LoadAsset<T>(string path) where T : UnityEngine.Object
    {
        if (typeof(ScriptableObject).IsAssignableFrom(typeof(T)))
        {
            ScriptableObject node;
            if (m_Nodes.TryGetValue(path, out node) && node)
            {
                return node as T;
            }

            TextAsset text = Resources.Load<TextAsset>(path);
            if (text == null)
            {
                return null;
            }
            string typeName = JSON.Parse(text.text)[TYPE_KEY];
            if (!string.IsNullOrEmpty(typeName))
            {
                node = NodeAssetReader.Read(text);
                m_Nodes[path] = node;
                return node as T;
            }
        }
        return Resources.Load<T>(path);
    }

    private static string CombinePath(string folder, string name)
    {
        if (string.IsNullOrEmpty(folder))
        {
            return name;
        }
        if (string.IsNullOrEmpty(name))
        {
            return folder;
        }
        return folder + "/" + name;
    }
}
