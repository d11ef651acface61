/// <summary>
/// Title, text and absolute scheduled time of one local notification.
/// </summary>
public class LocalNotification
{
	public string notificationTitle;
	public string notificationText;
	public int scheduledTime;
}
