using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Event windows added into other windows, e.g. the tournament scores into the level-complete
/// window. Each entry names the host window and the event window prefab.
/// </summary>
[Serializable]
public class UIEventPart : EventPart
{
    [Serializable]
    public class WindowUI
    {
        public string windowId;
        public AssetBundleGameObject prefab;
    }

    public List<WindowUI> windows = new List<WindowUI>();

    [NonSerialized] private Dictionary<string, UIEventWindow> m_Added = new Dictionary<string, UIEventWindow>();

    public override void OnInit()
    {
    }

    /// <summary>
    /// Adds this event's windows for windowId into that window, once per host window.
    /// </summary>
    public void AddUIToWindows(string windowId)
    {
        if (m_Added == null)
        {
            m_Added = new Dictionary<string, UIEventWindow>();
        }
        UIEventWindow added;
        if (m_Added.TryGetValue(windowId, out added) && added != null)
        {
            return;
        }
        for (int i = 0; i < windows.Count; i++)
        {
            WindowUI windowUI = windows[i];
            if (windowUI.windowId != windowId)
            {
                continue;
            }
            GameObject prefab = windowUI.prefab != null ? windowUI.prefab.GetSource() : null;
            UIEventWindow template = prefab != null ? prefab.GetComponent<UIEventWindow>() : null;
            if (template == null)
            {
                Debug.LogWarningFormat("Event {0} has no window for {1}", EventItem.id, windowId);
                continue;
            }
            UIBaseWindow host = MonoSingleton<UIMainController>.Instance.GetWindow(windowId);
            UIEventWindow eventWindow = UnityEngine.Object.Instantiate(template, host.transform, false);
            eventWindow.Init(EventItem);
            host.AddChildPopup(eventWindow, false);
            m_Added[windowId] = eventWindow;
        }
    }
}
