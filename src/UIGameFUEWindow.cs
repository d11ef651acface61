using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The zoo tutorial window. Each tutorial is a prefab in uibundle FUE, named by its key, that
/// holds a UIFUEObject; LoadFUE shows it and closing the window ends every loaded tutorial.
/// </summary>
public class UIGameFUEWindow : UIBaseWindow
{
    public const string FUE_PATH = "FUE/";

    /// <summary>
    /// The panel with the tutorial text.
    /// </summary>
    public RectTransform textPanel;

    /// <summary>
    /// Where the tutorials are placed; the window itself when unset.
    /// </summary>
    public Transform fueRoot;

    /// <summary>
    /// Raised when the window closes after showing a tutorial.
    /// </summary>
    public event Action OnFUEComplete;

    private readonly Dictionary<string, UIFUEObject> _loaded = new Dictionary<string, UIFUEObject>();

    public bool HasFUE(string fueName)
    {
        GameObject prefab = GetPrefab(fueName);
        return prefab != null && prefab.GetComponent<UIFUEObject>() != null;
    }

    public void LoadFUE(string fueName)
    {
        if (string.IsNullOrEmpty(fueName) || _loaded.ContainsKey(fueName))
            return;

        GameObject prefab = GetPrefab(fueName);
        UIFUEObject template = prefab != null ? prefab.GetComponent<UIFUEObject>() : null;
        if (template == null)
        {
            Debug.LogWarning("No tutorial " + fueName);
            return;
        }

        UIFUEObject fue = Instantiate(template, fueRoot != null ? fueRoot : transform, false);
        fue.name = fueName;
        _loaded.Add(fueName, fue);
        fue.OnOpen(this);
    }

    public void UnloadFUE(string fueName)
    {
        UIFUEObject fue;
        if (string.IsNullOrEmpty(fueName) || !_loaded.TryGetValue(fueName, out fue))
            return;

        _loaded.Remove(fueName);
        if (fue != null)
            Destroy(fue.gameObject);
    }

    public override void CloseWindow()
    {
        if (!IsWindowVisible())
            return;

        base.CloseWindow();

        bool hadFUE = _loaded.Count > 0;
        foreach (UIFUEObject fue in _loaded.Values)
        {
            if (fue != null)
                Destroy(fue.gameObject);
        }
        _loaded.Clear();

        if (hadFUE)
            EventHelper.SafeCall(OnFUEComplete);
    }

    private GameObject GetPrefab(string fueName)
    {
        return MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<GameObject>("uibundle", FUE_PATH + fueName);
    }
}
