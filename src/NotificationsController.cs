/// <summary>
/// The game's local notifications on this device: while the game is away they tell the player
/// that the lives are full again. They are only scheduled while push notifications are enabled,
/// and the ones pending are cleared when a session starts or the game comes back.
/// </summary>
public class NotificationsController
{
    private const string LIVES_FULL_TITLE_KEY = "Notification.LivesFull.Title";
    private const string LIVES_FULL_TEXT_KEY = "Notification.LivesFull.Text";

    private readonly INotificationSystem _system = new AndroidNotificationSystem();

    public NotificationsController()
    {
        _system.CancelAllLocalNotifications();
        SetPushEnabled(GameController.PushEnabled);
    }

    public void SetPushEnabled(bool enabled)
    {
        if (enabled)
        {
            _system.RegisterForNotifications();
        }
        else
        {
            _system.CancelAllLocalNotifications();
        }
    }

    /// <summary>
    /// Replaces the pending notifications with the ones for the time the game is away.
    /// </summary>
    public void ScheduleAllLocalNotifications()
    {
        _system.CancelAllLocalNotifications();
        if (!GameController.PushEnabled)
        {
            return;
        }

        int livesFullTime;
        if (MonoSingleton<GameController>.Instance.IsWaitingForNextHeart(out livesFullTime))
        {
            _system.ScheduleLocalNotification(new LocalNotification
            {
                notificationTitle = Language.Get(LIVES_FULL_TITLE_KEY, "Common"),
                notificationText = Language.Get(LIVES_FULL_TEXT_KEY, "Common"),
                scheduledTime = livesFullTime
            });
        }
    }

    public void CancelAllLocalNotifications()
    {
        _system.CancelAllLocalNotifications();
    }
}
