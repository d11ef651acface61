// Stand-in for the DevToDev analytics SDK (DevToDev.Analytics): custom events kept in memory, nothing sent.
using System.Collections.Generic;

namespace DevToDev.Analytics
{
	public static class DTDAnalytics
	{
		static readonly List<string> s_CustomEvents = new List<string>();

		/// <summary>Stand-in only: the names of the custom events logged so far, oldest first.</summary>
		public static IReadOnlyList<string> CustomEvents => s_CustomEvents;

		public static void CustomEvent(string eventName)
		{
			s_CustomEvents.Add(eventName);
		}
	}
}
