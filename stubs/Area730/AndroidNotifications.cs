// Stand-in for the Area730 local notifications plugin (Area730.Notifications): nothing is shown; scheduled notifications are kept in memory.
using System.Collections.Generic;

namespace Area730.Notifications
{
	/// <summary>A built notification: the values its builder was given.</summary>
	public class Notification
	{
		internal Notification(int id, string title, string body, long delay, string smallIcon, string largeIcon)
		{
			Id = id;
			Title = title;
			Body = body;
			Delay = delay;
			SmallIcon = smallIcon;
			LargeIcon = largeIcon;
		}

		public int Id { get; private set; }

		public string Title { get; private set; }

		public string Body { get; private set; }

		/// <summary>Milliseconds from scheduling to showing.</summary>
		public long Delay { get; private set; }

		public string SmallIcon { get; private set; }

		public string LargeIcon { get; private set; }
	}

	public class NotificationBuilder
	{
		readonly int m_Id;

		readonly string m_Title;

		readonly string m_Body;

		long m_Delay;

		string m_SmallIcon;

		string m_LargeIcon;

		public NotificationBuilder(int id, string title, string body)
		{
			m_Id = id;
			m_Title = title;
			m_Body = body;
		}

		public NotificationBuilder setDelay(long delayMilliseconds)
		{
			m_Delay = delayMilliseconds;
			return this;
		}

		public NotificationBuilder setSmallIcon(string smallIcon)
		{
			m_SmallIcon = smallIcon;
			return this;
		}

		public NotificationBuilder setLargeIcon(string largeIcon)
		{
			m_LargeIcon = largeIcon;
			return this;
		}

		public Notification build() => new Notification(m_Id, m_Title, m_Body, m_Delay, m_SmallIcon, m_LargeIcon);
	}

	public static class AndroidNotifications
	{
		static readonly List<Notification> s_Scheduled = new List<Notification>();

		/// <summary>Stand-in only: the notifications scheduled and not cancelled, in scheduling order.</summary>
		public static IReadOnlyList<Notification> Scheduled => s_Scheduled;

		/// <summary>Schedules the notification; one with the same id replaces the earlier one, as on Android.</summary>
		public static void scheduleNotification(Notification notification)
		{
			if (notification == null)
			{
				return;
			}
			s_Scheduled.RemoveAll(n => n.Id == notification.Id);
			s_Scheduled.Add(notification);
		}

		public static void cancelAll()
		{
			s_Scheduled.Clear();
		}
	}
}
