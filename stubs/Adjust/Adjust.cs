// Stand-in for the Adjust SDK (com.adjust.sdk): tracked events and session partner parameters kept in memory, nothing sent.
using System.Collections.Generic;

namespace com.adjust.sdk
{
	public class AdjustEvent
	{
		/// <summary>The event token this event was made with.</summary>
		public readonly string eventToken;

		/// <summary>Stand-in only: the session partner parameters in force when the event was tracked.</summary>
		public IReadOnlyDictionary<string, string> sessionPartnerParameters { get; internal set; }

		public AdjustEvent(string eventToken)
		{
			this.eventToken = eventToken;
		}
	}

	public class Adjust
	{
		static readonly Dictionary<string, string> s_SessionPartnerParameters = new Dictionary<string, string>();

		static readonly List<AdjustEvent> s_TrackedEvents = new List<AdjustEvent>();

		/// <summary>Stand-in only: every event tracked so far, oldest first.</summary>
		public static IReadOnlyList<AdjustEvent> TrackedEvents => s_TrackedEvents;

		/// <summary>Stand-in only: forgets the tracked events and the session partner parameters.</summary>
		public static void ClearTracked()
		{
			s_TrackedEvents.Clear();
			s_SessionPartnerParameters.Clear();
		}

		/// <summary>Sets a parameter that every later event carries; a second call with the key replaces it.</summary>
		public static void addSessionPartnerParameter(string key, string value)
		{
			if (key != null)
			{
				s_SessionPartnerParameters[key] = value;
			}
		}

		public static void trackEvent(AdjustEvent adjustEvent)
		{
			if (adjustEvent == null)
			{
				return;
			}
			adjustEvent.sessionPartnerParameters = new Dictionary<string, string>(s_SessionPartnerParameters);
			s_TrackedEvents.Add(adjustEvent);
		}
	}
}
