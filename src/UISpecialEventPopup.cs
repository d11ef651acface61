/*
 * Init subscribes the popup to the event's OnUpdateEvent, and binding it to another event moves
 * that subscription across; OnDestroy drops it. InitElements starts the timer, and subclasses
 * extend InitElements and UpdateElements to fill in more elements. The popup refreshes through
 * UpdateElements on opening and on event updates that arrive while it is visible.
 */
using System;
using TMPro;
using UnityEngine;

/// <summary>
/// A special event's popup. Init binds it to the event and sets it up; it refreshes on opening and
/// whenever the event updates while it is visible.
/// </summary>
public class UISpecialEventPopup : UIPopupWindow
{
    [Header("UISpecialEventPopup")]
    public TMP_Text descriptionText;

    public TMP_Text timerTextElement;

    public UIUpdater timerUpdater;

    protected SpecialEventItem m_SpecialEvent;

    public void Init(SpecialEventItem specialEvent)
    {
        OnInit(specialEvent);
    }

    protected virtual void OnInit(SpecialEventItem specialEvent)
    {
        // Calling Init again with the same event skips the subscription, so OnSpecialEventUpdated
        // is never attached twice.
        if (m_SpecialEvent != specialEvent)
        {
            if (m_SpecialEvent != null)
            {
                m_SpecialEvent.OnUpdateEvent -= OnSpecialEventUpdated;
            }
            m_SpecialEvent = specialEvent;
            m_SpecialEvent.OnUpdateEvent += OnSpecialEventUpdated;
        }
        InitElements();
    }

    public virtual void InitElements()
    {
        StartTimer();
    }

    public virtual void UpdateElements()
    {
        UpdateTimerText();
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        UpdateElements();
    }

    /// <summary>
    /// Starting a level from the popup closes it.
    /// </summary>
    public virtual void OnStartLevel()
    {
        CloseWindow();
    }

    protected virtual void StartTimer()
    {
        if (timerUpdater == null)
        {
            return;
        }
        // StartUpdater replaces any earlier action and calls UpdateTimerText at once, then once
        // per second of unscaled time.
        timerUpdater.StopUpdater();
        timerUpdater.StartUpdater(UpdateTimerText, 1f);
    }

    protected virtual int GetSecondsLeft()
    {
        return m_SpecialEvent.GetSecondsLeft();
    }

    protected virtual void UpdateTimerText()
    {
        if (timerTextElement == null || m_SpecialEvent == null)
        {
            return;
        }
        // A time already past is clamped, so -5 seconds left shows the timer for 0.
        timerTextElement.text = UIEventNotification.GetTimerText(Math.Max(0, GetSecondsLeft()));
    }

    private void OnSpecialEventUpdated()
    {
        // A hidden popup skips the refresh and catches up through OpenWindow when it is shown.
        if (IsWindowVisible())
        {
            UpdateElements();
        }
    }

    protected virtual void OnDestroy()
    {
        if (m_SpecialEvent != null)
        {
            m_SpecialEvent.OnUpdateEvent -= OnSpecialEventUpdated;
        }
    }
}
