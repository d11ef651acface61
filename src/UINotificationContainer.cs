using UnityEngine;

/// <summary>
/// Holds at most one notification element, such as the sale notification of the game window.
/// </summary>
public class UINotificationContainer : MonoBehaviour
{
    private GameObject m_Notification;

    /// <summary>
    /// Replaces the shown notification with a clone of the prefab.
    /// </summary>
    public GameObject ShowNotification(GameObject notificationPrefab)
    {
        HideNotification();
        m_Notification = Instantiate(notificationPrefab, transform, false);
        m_Notification.SetActive(true);
        return m_Notification;
    }

    public void HideNotification()
    {
        if (m_Notification)
        {
            Destroy(m_Notification);
        }
        m_Notification = null;
    }
}
