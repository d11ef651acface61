using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The event icons on the game screen: one notification per available special event, hidden
/// while the bottom and top elements of the game screen are.
/// </summary>
public class UIEventNotificationController : MonoBehaviour
{
    /// <summary>
    /// Where the notifications are placed; this object when unset.
    /// </summary>
    public Transform notificationsRoot;

    private readonly Dictionary<SpecialEventItem, UIEventNotification> _notifications = new Dictionary<SpecialEventItem, UIEventNotification>();

    public void ShowNotifications()
    {
        gameObject.SetActive(true);
    }

    public void HideNotifications()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Adds the event's notification unless it is shown already or the event has none.
    /// </summary>
    public void CreateNotification(SpecialEventItem item)
    {
        if (item == null)
            return;

        UIEventNotification existing;
        if (_notifications.TryGetValue(item, out existing) && existing != null)
            return;

        UIEventNotification prefab = item.GetNotificationElementPrefab();
        if (prefab == null)
            return;

        UIEventNotification notification = Instantiate(prefab, notificationsRoot != null ? notificationsRoot : transform, false);
        notification.Init(item);
        _notifications[item] = notification;
    }

    public void RemoveAllNotifications()
    {
        foreach (UIEventNotification notification in _notifications.Values)
        {
            if (notification != null)
                Destroy(notification.gameObject);
        }
        _notifications.Clear();
    }
}
