using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An event made of parts. It is available between its start and end dates while all its parts
/// are, and passes Init, Start, Update, End, Save and Load on to every part.
/// </summary>
[CreateAssetMenu(menuName = "SpecialEvent/SpecialEventItem")]
public class SpecialEventItem : EventItem
{
    public List<EventPart> parts = new List<EventPart>();

    [NonSerialized] protected UISpecialEventPopup m_Popup;

    /// <summary>
    /// The first part of type T, or null.
    /// </summary>
    public T GetPart<T>() where T : EventPart
    {
        for (int i = 0; i < parts.Count; i++)
        {
            T part = parts[i] as T;
            if (part != null)
            {
                return part;
            }
        }
        return null;
    }

    /// <summary>
    /// The first part of type T that matches, or null.
    /// </summary>
    public T GetPart<T>(Predicate<T> match) where T : EventPart
    {
        for (int i = 0; i < parts.Count; i++)
        {
            T part = parts[i] as T;
            if (part != null && match(part))
            {
                return part;
            }
        }
        return null;
    }

    public List<T> GetParts<T>() where T : EventPart
    {
        var result = new List<T>();
        for (int i = 0; i < parts.Count; i++)
        {
            T part = parts[i] as T;
            if (part != null)
            {
                result.Add(part);
            }
        }
        return result;
    }

    public override void Init()
    {
        base.Init();
        for (int i = 0; i < parts.Count; i++)
        {
            parts[i].Init(this);
        }
    }

    public override void StartEvent()
    {
        base.StartEvent();
        for (int i = 0; i < parts.Count; i++)
        {
            parts[i].StartEvent();
        }
    }

    public override void UpdateEvent()
    {
        base.UpdateEvent();
        for (int i = 0; i < parts.Count; i++)
        {
            parts[i].UpdateEvent();
        }
    }

    public override void EndEvent()
    {
        base.EndEvent();
        for (int i = 0; i < parts.Count; i++)
        {
            parts[i].EndEvent();
        }
    }

    public override bool IsAvailable()
    {
        if (DateTimeUtils.GetCurrentTime() < StartDate || IsEventEnd())
        {
            return false;
        }
        BindParts();
        for (int i = 0; i < parts.Count; i++)
        {
            if (!parts[i].IsAvailable)
            {
                return false;
            }
        }
        return true;
    }

    public override void Load(EventData.SEvent sEventData)
    {
        base.Load(sEventData);
        BindParts();
        for (int i = 0; i < parts.Count; i++)
        {
            parts[i].Load(sEventData);
        }
    }

    public override void Save(EventData.SEvent sEventData)
    {
        base.Save(sEventData);
        BindParts();
        for (int i = 0; i < parts.Count; i++)
        {
            parts[i].Save(sEventData);
        }
    }

    /// <summary>
    /// The event's popup, set up for this event; null when the event has none.
    /// </summary>
    public override UISpecialEventPopup GetSpecialEventPopup()
    {
        if (string.IsNullOrEmpty(popupName))
        {
            return null;
        }
        var popup = MonoSingleton<UIMainController>.Instance.GetWindow<UISpecialEventPopup>(popupName);
        if (popup != null)
        {
            popup.Init(this);
        }
        return popup;
    }

    public override void ShowPopup()
    {
        base.ShowPopup();
        m_Popup = GetSpecialEventPopup();
        if (m_Popup != null)
        {
            m_Popup.OpenWindow();
        }
    }

    public override void ShowNotificationItem()
    {
        base.ShowNotificationItem();
        var gameUI = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
        if (gameUI != null)
        {
            gameUI.eventNotificationController.CreateNotification(this);
        }
    }

    /// <summary>
    /// The notification shown for the event on the home screen, or null when it has none.
    /// </summary>
    public virtual UIEventNotification GetNotificationElementPrefab()
    {
        GameObject prefab = notificationObject != null ? notificationObject.GetSource() : null;
        return prefab != null ? prefab.GetComponent<UIEventNotification>() : null;
    }

    private void BindParts()
    {
        for (int i = 0; i < parts.Count; i++)
        {
            if (parts[i].EventItem != this)
            {
                parts[i].SetEventItem(this);
            }
        }
    }
}
