using System;
using TMPro;
using UnityEngine;

/// <summary>
/// A special event's notification on the home screen: a countdown to the event's end that refreshes
/// whenever the event updates. Selecting it opens the event's popup.
/// </summary>
public class UIEventNotification : MonoBehaviour
{
    public TMP_Text timerTextElement;

    public UIUpdater timerUpdater;

    protected SpecialEventItem m_Item;

    public virtual void Init(SpecialEventItem item)
    {
        if (m_Item != null)
        {
            m_Item.OnUpdateEvent -= OnUpdateEvent;
        }
        m_Item = item;
        m_Item.OnUpdateEvent += OnUpdateEvent;
        UpdateTimerElemets();
    }

    protected virtual void OnUpdateEvent()
    {
        UpdateTimerElemets();
    }

    protected virtual void UpdateTimerElemets()
    {
        if (timerTextElement == null || timerUpdater == null)
        {
            return;
        }
        StartTimer();
    }

    /// <summary>
    /// Restarts the one-second countdown.
    /// </summary>
    protected void StartTimer()
    {
        timerUpdater.StopUpdater();
        timerUpdater.StartUpdater(UpdateTimerText, 1f);
    }

    protected virtual int GetSecondsLeft()
    {
        return m_Item.GetSecondsLeft();
    }

    /// <summary>
    /// At zero the countdown stops and the event hears that its notification timer ended.
    /// </summary>
    protected virtual void UpdateTimerText()
    {
        int secondsLeft = Math.Max(0, GetSecondsLeft());
        if (timerTextElement != null)
        {
            timerTextElement.text = GetTimerText(secondsLeft);
        }
        if (secondsLeft == 0)
        {
            timerUpdater.StopUpdater();
            m_Item.NotificationTimerEnd();
        }
    }

    public virtual void OnSelect()
    {
        m_Item.ShowPopup();
    }

    protected virtual void OnDestroy()
    {
        if (m_Item != null)
        {
            m_Item.OnUpdateEvent -= OnUpdateEvent;
        }
    }

    /// <summary>
    /// Days and hours from one day up, hours and minutes from one hour, else minutes and seconds,
    /// each in its localized format.
    /// </summary>
    public static string GetTimerText(int secondsLeft)
    {
        TimeSpan timeSpan = new TimeSpan(0, 0, secondsLeft);
        if (timeSpan.Days != 0)
        {
            return string.Format(Language.Get("TimerFormat.Days", "Common"), timeSpan.Days, timeSpan.Hours);
        }
        if (timeSpan.Hours != 0)
        {
            return string.Format(Language.Get("TimerFormat.Hours", "Common"), timeSpan.Hours, timeSpan.Minutes);
        }
        return string.Format(Language.Get("TimerFormat.Minutes", "Common"), timeSpan.Minutes, timeSpan.Seconds);
    }
}
