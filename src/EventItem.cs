/*
 * Base event asset, created from the SpecialEvent menu. It holds the event's id, popup and
 * notification settings, plus runtime state: init, started and busy flags and integer start and
 * end times. StartEvent, UpdateEvent and EndEvent each run Init first if it has not run yet, and
 * subclasses override these virtual hooks. Load and Save move the dates and the started flag to
 * and from an EventData.SEvent record.
 */
using System;
using Assets.Scripts.Cutscene;
using SimpleJSON;
using UnityEngine;

[CreateAssetMenu(menuName = "SpecialEvent/EventItem")]
public class EventItem : Node
{
    public string id;

    public string popupName;

    /// <summary>
    /// Объект сообщения
    /// </summary>
    public AssetBundleGameObject notificationObject;

    public NotificationAnchor anchor;

    private Action m_OnUpdateEvent;
    public event Action OnUpdateEvent
    {
        add { m_OnUpdateEvent += value; }
        remove { m_OnUpdateEvent -= value; }
    }

    /// <summary>
    /// These fields are not serialized by Unity, so the asset stores none of this state; dates and
    /// the started flag come back through Load.
    /// </summary>
    [NonSerialized] private bool m_Inited;
    [NonSerialized] private bool m_Started;
    [NonSerialized] private bool m_Busy;
    [NonSerialized] private int m_StartDate;
    [NonSerialized] private int m_EndDate;
    [NonSerialized] private EventData.SEvent m_SaveEventData;

    public bool Inited
    {
        get { return m_Inited; }
        protected set { m_Inited = value; }
    }

    public bool Started
    {
        get { return m_Started; }
        protected set { m_Started = value; }
    }

    public bool Busy
    {
        get { return m_Busy; }
        protected set { m_Busy = value; }
    }

    public int StartDate
    {
        get { return m_StartDate; }
        set { m_StartDate = value; }
    }

    public int EndDate
    {
        get { return m_EndDate; }
        set { m_EndDate = value; }
    }

    public virtual void Init()
    {
        Inited = true;
    }

    protected void OnUpdateEventCall()
    {
        m_OnUpdateEvent.SafeCall();
    }

    public virtual void ShowNotificationItem()
    {
    }

    public virtual UISpecialEventPopup GetSpecialEventPopup()
    {
        return null;
    }

    public virtual void ShowPopup()
    {
    }

    public virtual void StartEvent()
    {
        if (!Inited)
        {
            Init();
        }

        Started = true;
    }

    public virtual void UpdateEvent()
    {
        if (!Inited)
        {
            Init();
        }

        OnUpdateEventCall();
    }

    public virtual void EndEvent()
    {
        if (!Inited)
        {
            Init();
        }
    }

    public virtual bool IsStarted()
    {
        return Started;
    }

    public virtual bool IsAvailable()
    {
        return true;
    }

    public virtual bool IsAvailableAndInited()
    {
        return Inited && IsAvailable();
    }

    public virtual bool IsTimedEvent()
    {
        return EndDate > 0;
    }

    public int GetSecondsLeft()
    {
        // Uses the same time units as DateTimeUtils.GetCurrentTime. For example, EndDate 1000 at
        // time 1200 gives -200, so IsEventEnd is true. An EndDate of 0 gives a negative result for
        // any positive current time.
        return EndDate - DateTimeUtils.GetCurrentTime();
    }

    public virtual bool IsEventEnd()
    {
        return GetSecondsLeft() < 0;
    }

    public virtual void NotificationTimerEnd()
    {
    }

    public virtual EventData.SEvent GetSaveData()
    {
        // The record is created on first use and then reused, so every call returns the same
        // instance.
        if (m_SaveEventData == null)
        {
            m_SaveEventData = CreateNewSaveData();
        }

        return m_SaveEventData;
    }

    /// <summary>
    /// Subclasses override this to return a derived record type.
    /// </summary>
    protected virtual EventData.SEvent CreateNewSaveData()
    {
        return new EventData.SEvent();
    }

    public virtual void Load(EventData.SEvent sEventData)
    {
        // A zero in saved data means no date, so the current value, for example one set from the
        // server, is kept.
        if (sEventData.startDate != 0)
        {
            StartDate = sEventData.startDate;
        }

        if (sEventData.endDate != 0)
        {
            EndDate = sEventData.endDate;
        }

        // Started is always overwritten, even when the saved value is false.
        Started = sEventData.started;
    }

    public virtual void Save(EventData.SEvent sEventData)
    {
        sEventData.id = id;
        sEventData.startDate = StartDate;
        sEventData.endDate = EndDate;
        sEventData.started = Started;
    }
}
