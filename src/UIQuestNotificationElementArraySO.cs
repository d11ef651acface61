/// <summary>
/// The notification templates of UIQuestNotification, one per notification type.
/// </summary>
public class UIQuestNotificationElementArraySO : ArraySO<UIQuestNotificationElement>
{
}
