/*
 * Schedules Android local notifications through the Area730 plugin. It turns an absolute scheduled
 * time into a delay and gives each notification a new id from a counter kept in PlayerPrefs.
 */
using UnityEngine;
using Area730.Notifications;

public class AndroidNotificationSystem : INotificationSystem
{
	private const string PP_ANDROID_LAST_NOTIFICATION_ID = "AndroidLastNotificationId";

	public void CancelAllLocalNotifications()
	{
		AndroidNotifications.cancelAll ();
	}

	public void RegisterForNotifications()
	{
	}

    public void ScheduleLocalNotification(LocalNotification localNotification)
    {
    	NotificationBuilder builder = new NotificationBuilder (GetNextId (), localNotification.notificationTitle, localNotification.notificationText);

		// Time left until the notification fires, in DateTimeUtils' units. For example, scheduled
		// 1000 and now 940 gives 60.
		int timeDelta = localNotification.scheduledTime - DateTimeUtils.GetCurrentTime ();

		// Multiplying by 1000L does the math in long, so 60 becomes 60000 with no int overflow.
		builder.setDelay (timeDelta * 1000L);
		builder.setSmallIcon ("ic_stat_smartphone");
		builder.setLargeIcon ("ic_stat_sms");
		  
		AndroidNotifications.scheduleNotification (builder.build());
    }

	/// <summary>
	/// Returns 1 on first use, then the stored id plus one. It saves the new id before returning,
	/// so ids keep rising across sessions.
	/// </summary>
	private int GetNextId()
	{
		int newId = 1;

		if (PlayerPrefs.HasKey(PP_ANDROID_LAST_NOTIFICATION_ID))
		{
			newId = PlayerPrefs.GetInt(PP_ANDROID_LAST_NOTIFICATION_ID);
			newId++;
		}

		PlayerPrefs.SetInt(PP_ANDROID_LAST_NOTIFICATION_ID, newId);

		return newId;
	}

}
