// Stand-in for the Facebook SDK's FB (Facebook.Unity): app events kept in memory, Canvas payments that answer unpaid.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public static class FB
	{
		/// <summary>The SDK's event name for LogPurchase, and its currency parameter.</summary>
		const string PurchasedEventName = "fb_mobile_purchase";
		const string CurrencyParameterName = "fb_currency";

		static readonly List<AppEvent> s_LoggedAppEvents = new List<AppEvent>();

		/// <summary>
		/// Stand-in only: every app event logged so far (LogAppEvent and LogPurchase), oldest first; nothing is
		/// sent anywhere. A test reads it, or clears it with ClearLoggedAppEvents.
		/// </summary>
		public static IReadOnlyList<AppEvent> LoggedAppEvents => s_LoggedAppEvents;

		/// <summary>Stand-in only: forgets the logged app events.</summary>
		public static void ClearLoggedAppEvents() => s_LoggedAppEvents.Clear();

		public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
		{
			s_LoggedAppEvents.Add(new AppEvent(logEvent, valueToSum, parameters));
		}

		public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
		{
			var all = parameters != null ? new Dictionary<string, object>(parameters) : new Dictionary<string, object>();
			if (!string.IsNullOrEmpty(currency))
			{
				all[CurrencyParameterName] = currency;
			}
			s_LoggedAppEvents.Add(new AppEvent(PurchasedEventName, logPurchase, all));
		}

		/// <summary>One logged app event: its name, the value to sum and a copy of its parameters.</summary>
		public sealed class AppEvent
		{
			public readonly string Name;

			public readonly float? ValueToSum;

			public readonly IReadOnlyDictionary<string, object> Parameters;

			internal AppEvent(string name, float? valueToSum, Dictionary<string, object> parameters)
			{
				Name = name;
				ValueToSum = valueToSum;
				Parameters = parameters != null ? new Dictionary<string, object>(parameters) : new Dictionary<string, object>();
			}
		}

		public static class Canvas
		{
			/// <summary>Facebook payments are not rebuilt: the callback is told at once that nothing was paid.</summary>
			public static void Pay(string product, string action = "purchaseitem", int quantity = 1, int? quantityMin = null, int? quantityMax = null, string requestId = null, string pricepointId = null, string testCurrency = null, FacebookDelegate<IPayResult> callback = null)
			{
				if (callback != null)
				{
					callback(PayResult.NotPaid());
				}
			}
		}
	}
}
