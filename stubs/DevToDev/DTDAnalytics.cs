// Stand-in for the DevToDev analytics SDK (DevToDev.Analytics): custom events and their parameters kept in memory, nothing sent.
using System.Collections.Generic;

namespace DevToDev.Analytics
{
	public static class DTDAnalytics
	{
		static readonly List<string> s_CustomEvents = new List<string>();

		static readonly List<DTDCustomEventParameters> s_CustomEventParameters = new List<DTDCustomEventParameters>();

		/// <summary>Stand-in only: the names of the custom events logged so far, oldest first.</summary>
		public static IReadOnlyList<string> CustomEvents => s_CustomEvents;

		/// <summary>Stand-in only: the parameters of each event in CustomEvents, at the same index (null for an event without any).</summary>
		public static IReadOnlyList<DTDCustomEventParameters> CustomEventParameters => s_CustomEventParameters;

		public static void CustomEvent(string eventName)
		{
			CustomEvent(eventName, null);
		}

		public static void CustomEvent(string eventName, DTDCustomEventParameters parameters)
		{
			s_CustomEvents.Add(eventName);
			s_CustomEventParameters.Add(parameters);
		}
	}
}
