using UnityEngine;

/// <summary>
/// The notification badges of the game window: lives inbox and sale.
/// </summary>
public class UINotificationsPanel : MonoBehaviour
{
    public UIHeartsNotificationElement heartsNotificationElement;
    public UINotificationContainer saleNotificationContainer;

    public void UpdateHeartsNotifications(int count)
    {
        heartsNotificationElement.UpdateElement(count);
    }
}
