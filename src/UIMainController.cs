using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the windows. GetWindow finds a window under windowsRoot by name or loads it from the
/// "uibundle" prefabs; a loaded window starts closed unless its prefab is active. It also runs
/// the window queue and the escape key.
/// </summary>
public class UIMainController : MonoSingleton<UIMainController>
{
    private const string WINDOWS_BUNDLE = "uibundle";
    private const string QUIT_GAME_WINDOW = "QuitGamePopup";

    /// <summary>
    /// Parent of the windows; the controller's own transform when not set.
    /// </summary>
    public Transform windowsRoot;

    public UIAnchorController anchorController = new UIAnchorController();

    private readonly Dictionary<string, UIBaseWindow> m_Windows = new Dictionary<string, UIBaseWindow>();

    /// <summary>
    /// Open windows, the one opened last at the end.
    /// </summary>
    private readonly List<UIBaseWindow> m_OpenedWindows = new List<UIBaseWindow>();

    private readonly List<UIBaseWindow> m_Queue = new List<UIBaseWindow>();

    protected override void Init()
    {
        if (windowsRoot == null)
        {
            windowsRoot = transform;
        }
        // Windows keep their state across scene loads.
        if (transform.parent == null)
        {
            DontDestroyOnLoad(gameObject);
        }
    }

    public bool HasWindow(string name)
    {
        UIBaseWindow window;
        return m_Windows.TryGetValue(name, out window) && window;
    }

    public UIBaseWindow GetWindow(string name)
    {
        UIBaseWindow window;
        if (m_Windows.TryGetValue(name, out window) && window)
        {
            return window;
        }

        Transform placed = windowsRoot.Find(name);
        if (placed != null && placed.GetComponent<UIBaseWindow>() != null)
        {
            window = placed.GetComponent<UIBaseWindow>();
            m_Windows[name] = window;
            window.InitWindow(this);
            if (window.IsWindowVisible())
            {
                OnWindowOpened(window);
            }
            return window;
        }

        return LoadWindow(name);
    }

    public T GetWindow<T>(string name) where T : UIBaseWindow
    {
        UIBaseWindow window = GetWindow(name);
        return window != null ? window.GetComponent<T>() : null;
    }

    /// <summary>
    /// Closes every open window except those marked IUIDisableAutoClose, and drops the queue.
    /// </summary>
    public void AutoCloseAllWindow()
    {
        m_Queue.Clear();
        foreach (UIBaseWindow window in new List<UIBaseWindow>(m_Windows.Values))
        {
            if (window && !(window is IUIDisableAutoClose) && window.IsWindowVisible())
            {
                window.CloseWindow();
            }
        }
    }

    /// <summary>
    /// Asks the player whether to leave the game.
    /// </summary>
    public void ShowQuitGameWindow()
    {
        UIAskPopup popup = GetWindow<UIAskPopup>(QUIT_GAME_WINDOW);
        if (popup == null || popup.IsWindowVisible())
        {
            return;
        }
        popup.OpenPopup(result =>
        {
            if (result.CallbackType == PopupCallbackType.Accepted)
            {
                Application.Quit();
            }
        });
    }

    internal void OnWindowOpened(UIBaseWindow window)
    {
        m_Queue.Remove(window);
        m_OpenedWindows.Remove(window);
        m_OpenedWindows.Add(window);
    }

    internal void AddToQueue(UIBaseWindow window)
    {
        if (window.IsWindowVisible() || m_Queue.Contains(window))
        {
            return;
        }
        if (IsQueueHeld())
        {
            m_Queue.Add(window);
        }
        else
        {
            OpenFromQueue(window);
        }
    }

    private UIBaseWindow LoadWindow(string name)
    {
        GameObject prefab = Resources.Load<GameObject>(WINDOWS_BUNDLE + "/" + name);
        if (prefab == null || prefab.GetComponent<UIBaseWindow>() == null)
        {
            Debug.LogError("No window " + name);
            return null;
        }

        // The clone is made inactive, so its components wake only after it is registered: one
        // that looks up its own window on Awake then finds it.
        bool active = prefab.activeSelf;
        prefab.SetActive(false);
        GameObject go = Instantiate(prefab, windowsRoot, false);
        prefab.SetActive(active);
        go.name = name;

        UIBaseWindow window = go.GetComponent<UIBaseWindow>();
        m_Windows[name] = window;

        // CreateWindow runs while the window is active, as it would for a window in a scene.
        go.SetActive(true);
        window.InitWindow(this, active);
        if (active)
        {
            OnWindowOpened(window);
        }
        else
        {
            go.SetActive(false);
        }
        return window;
    }

    private bool IsQueueHeld()
    {
        foreach (UIBaseWindow window in m_Windows.Values)
        {
            if (window && window.IsWindowVisible() && window.HoldsQueue)
            {
                return true;
            }
        }
        return false;
    }

    private void OpenFromQueue(UIBaseWindow window)
    {
        window.OpenedFromQueue = true;
        window.OpenWindow();
    }

    private void Update()
    {
        m_OpenedWindows.RemoveAll(w => !w || !w.IsWindowVisible());
        m_Queue.RemoveAll(w => !w);

        while (m_Queue.Count > 0 && !IsQueueHeld())
        {
            UIBaseWindow next = m_Queue[0];
            m_Queue.RemoveAt(0);
            OpenFromQueue(next);
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnEscape();
        }
    }

    /// <summary>
    /// The window opened last takes the escape key, once it is completely open. With no window
    /// open, the player is asked whether to quit.
    /// </summary>
    private void OnEscape()
    {
        if (m_OpenedWindows.Count == 0)
        {
            ShowQuitGameWindow();
            return;
        }
        UIBaseWindow top = m_OpenedWindows[m_OpenedWindows.Count - 1];
        if (top.IsWindowCompletelyOpen() && !top.EscapePrevented)
        {
            top.TryCloseWindowByEscapeButton();
        }
    }
}
