/// <summary>
/// The device's local notifications.
/// </summary>
public interface INotificationSystem
{
    void RegisterForNotifications();

    void ScheduleLocalNotification(LocalNotification localNotification);

    void CancelAllLocalNotifications();
}
