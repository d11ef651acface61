using System;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A window of the UI. Opening activates it and plays the open animation (OpenAnimation, then
/// Opened); closing plays the close animation (CloseAnimation, then Closed) and deactivates it.
/// The animations scale windowBase and run on real time, so a paused game still opens windows.
/// Child windows open and close with their parent.
/// </summary>
public class UIBaseWindow : MonoBehaviour
{
    public enum WindowState
    {
        Closed,
        OpenAnimation,
        Opened,
        CloseAnimation
    }

    private const float HIDDEN_SCALE = 0.8f;

    /// <summary>
    /// The panel that the animations scale. Child windows are placed under it.
    /// </summary>
    public RectTransform windowBase;

    [SerializeField]
    protected float animationDuration = 0.2f;

    /// <summary>
    /// Raised on every state change, after CurrentState has changed.
    /// </summary>
    public event Action<WindowState> OnCurrentWindowState;

    private WindowState m_CurrentState = WindowState.Closed;

    private bool m_Created;

    /// <summary>
    /// Set in the description of a window that must be answered, or by PreventWindowEscape.
    /// </summary>
    [SerializeField]
    private bool m_EscapePrevented;

    private Tween m_Animation;

    private UIMainController m_Controller;

    private readonly List<UIBaseWindow> m_ChildWindows = new List<UIBaseWindow>();

    public WindowState CurrentState
    {
        get { return m_CurrentState; }
    }

    /// <summary>
    /// The window this one was added to with AddChildPopup, or null for a top-level window.
    /// </summary>
    public UIBaseWindow ParentWindow { get; private set; }

    internal bool EscapePrevented
    {
        get { return m_EscapePrevented; }
    }

    /// <summary>
    /// Set while a window that was opened through the queue is open.
    /// </summary>
    internal bool OpenedFromQueue { get; set; }

    /// <summary>
    /// Whether queued windows wait while this window is open.
    /// </summary>
    internal virtual bool HoldsQueue
    {
        get { return OpenedFromQueue; }
    }

    /// <summary>
    /// Runs CreateWindow once. A window whose object is active at that moment counts as open.
    /// </summary>
    internal void InitWindow(UIMainController controller)
    {
        InitWindow(controller, gameObject.activeSelf);
    }

    /// <summary>
    /// Runs CreateWindow once; the window counts as open or closed as given.
    /// </summary>
    internal void InitWindow(UIMainController controller, bool opened)
    {
        m_Controller = controller;
        if (m_Created)
        {
            return;
        }
        m_Created = true;
        m_CurrentState = opened ? WindowState.Opened : WindowState.Closed;
        CreateWindow();
    }

    protected virtual void CreateWindow()
    {
    }

    public virtual void OpenWindow()
    {
        InitWindow(m_Controller);
        if (m_CurrentState == WindowState.OpenAnimation || m_CurrentState == WindowState.Opened)
        {
            return;
        }
        // A window of the controller gets the running events' parts for it before it opens.
        if (m_Controller != null && MonoSingleton<GameController>.HasInstance && MonoSingleton<GameController>.Instance.EventController != null)
        {
            MonoSingleton<GameController>.Instance.EventController.AddUIEventWindows(name);
        }
        gameObject.SetActive(true);
        if (m_Controller != null)
        {
            m_Controller.OnWindowOpened(this);
        }

        // Children open first, so they see the parent's OpenAnimation and Opened states.
        for (int i = 0; i < m_ChildWindows.Count; i++)
        {
            if (m_ChildWindows[i])
            {
                m_ChildWindows[i].OpenWindow();
            }
        }

        SetState(WindowState.OpenAnimation);
        PlayAnimation(HIDDEN_SCALE, 1f, WindowState.Opened);
    }

    /// <summary>
    /// Opens now when no popup or queued window is open, otherwise after they have closed.
    /// </summary>
    public void OpenWindowInQueue()
    {
        if (m_Controller != null)
        {
            m_Controller.AddToQueue(this);
        }
        else
        {
            OpenWindow();
        }
    }

    public virtual void CloseWindow()
    {
        InitWindow(m_Controller);
        if (m_CurrentState == WindowState.Closed)
        {
            // A window shown by activating its object (the Facebook backdrop) is hidden again.
            gameObject.SetActive(false);
            return;
        }
        if (m_CurrentState == WindowState.CloseAnimation)
        {
            return;
        }

        for (int i = 0; i < m_ChildWindows.Count; i++)
        {
            if (m_ChildWindows[i])
            {
                m_ChildWindows[i].CloseWindow();
            }
        }

        SetState(WindowState.CloseAnimation);
        PlayAnimation(1f, HIDDEN_SCALE, WindowState.Closed);
    }

    /// <summary>
    /// Opens the window if it is not open, and skips the open animation.
    /// </summary>
    public void ShowWindowImmediately()
    {
        if (m_CurrentState == WindowState.Closed || m_CurrentState == WindowState.CloseAnimation)
        {
            OpenWindow();
        }
        if (m_CurrentState == WindowState.OpenAnimation)
        {
            FinishAnimation(1f, WindowState.Opened);
        }
    }

    /// <summary>
    /// Closes without the close animation.
    /// </summary>
    public void HideWindowImmediately()
    {
        CloseWindow();
        if (m_CurrentState == WindowState.CloseAnimation)
        {
            FinishAnimation(HIDDEN_SCALE, WindowState.Closed);
        }
    }

    /// <summary>
    /// True from the start of the open animation to the end of the close animation.
    /// </summary>
    public bool IsWindowVisible()
    {
        return m_CurrentState != WindowState.Closed;
    }

    public bool IsWindowCompletelyOpen()
    {
        return m_CurrentState == WindowState.Opened;
    }

    public bool IsWindowCompletelyClosed()
    {
        return m_CurrentState == WindowState.Closed;
    }

    /// <summary>
    /// While set, the escape key leaves this window as it is.
    /// </summary>
    public void PreventWindowEscape(bool prevent)
    {
        m_EscapePrevented = prevent;
    }

    public virtual void TryCloseWindowByEscapeButton()
    {
        CloseWindow();
    }

    /// <summary>
    /// Places the child under this window; from then on it opens and closes with this window.
    /// </summary>
    public void AddChildPopup(UIBaseWindow child, bool worldPositionStays)
    {
        if (!m_ChildWindows.Contains(child))
        {
            m_ChildWindows.Add(child);
        }
        child.ParentWindow = this;
        child.transform.SetParent(windowBase != null ? windowBase : transform, worldPositionStays);
        child.InitWindow(null);

        if (IsWindowVisible())
        {
            child.OpenWindow();
        }
        else
        {
            child.HideWindowImmediately();
        }
    }

    /// <summary>
    /// The first child window of type T, or null.
    /// </summary>
    public T GetChildWindow<T>() where T : UIBaseWindow
    {
        for (int i = 0; i < m_ChildWindows.Count; i++)
        {
            T child = m_ChildWindows[i] as T;
            if (child)
            {
                return child;
            }
        }
        return null;
    }

    private void SetState(WindowState state)
    {
        m_CurrentState = state;
        if (state == WindowState.Closed)
        {
            OpenedFromQueue = false;
        }
        EventHelper.SafeCall(OnCurrentWindowState, state);
    }

    /// <summary>
    /// A real-time tween rather than a coroutine, so that a window's own StopAllCoroutines does
    /// not leave it half open or half closed.
    /// </summary>
    private void PlayAnimation(float from, float to, WindowState endState)
    {
        if (m_Animation != null)
        {
            m_Animation.Kill();
            m_Animation = null;
        }
        if (!gameObject.activeInHierarchy || animationDuration <= 0f)
        {
            FinishAnimation(to, endState);
            return;
        }
        SetScale(from);
        m_Animation = DOVirtual.DelayedCall(animationDuration, () =>
        {
            m_Animation = null;
            FinishAnimation(to, endState);
        });
    }

    private void FinishAnimation(float scale, WindowState endState)
    {
        if (m_Animation != null)
        {
            m_Animation.Kill();
            m_Animation = null;
        }
        SetScale(scale);
        if (endState == WindowState.Closed)
        {
            // Children still closing would stop half way once this object is inactive.
            for (int i = 0; i < m_ChildWindows.Count; i++)
            {
                if (m_ChildWindows[i])
                {
                    m_ChildWindows[i].HideWindowImmediately();
                }
            }
            gameObject.SetActive(false);
        }
        SetState(endState);
    }

    private void SetScale(float scale)
    {
        if (windowBase != null)
        {
            windowBase.localScale = Vector3.one * scale;
        }
    }
}
