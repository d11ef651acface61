// Stand-in for the Facebook SDK's FB (Facebook.Unity): nobody logged in, Graph, app requests and shares that answer errors, app events kept in memory, Canvas payments that answer unpaid.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public static class FB
	{
		/// <summary>The SDK's event name for LogPurchase, and its currency parameter.</summary>
		const string PurchasedEventName = "fb_mobile_purchase";
		const string CurrencyParameterName = "fb_currency";

		const string LoginNotAvailable = "Facebook login is not available";

		static readonly List<AppEvent> s_LoggedAppEvents = new List<AppEvent>();

		/// <summary>True once Init has run.</summary>
		public static bool IsInitialized { get; private set; }

		/// <summary>Nobody can log in here, so this stays false.</summary>
		public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

		/// <summary>Initializes at once and calls onInitComplete; the game is never hidden, so onHideUnity is not called.</summary>
		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			IsInitialized = true;
			if (onInitComplete != null)
			{
				onInitComplete();
			}
		}

		public static void ActivateApp()
		{
		}

		/// <summary>Sign-in is not rebuilt: the callback is told at once that the login failed.</summary>
		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			if (callback != null)
			{
				callback(ErrorResult.Create(LoginNotAvailable));
			}
		}

		public static void LogOut()
		{
		}

		/// <summary>Without a login the Graph API answers every query with an error.</summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			if (callback != null)
			{
				callback(ErrorResult.Create(LoginNotAvailable));
			}
		}

		/// <summary>Without a login nothing is shared: the callback gets an error.</summary>
		public static void ShareLink(System.Uri contentURL = null, string contentTitle = "", string contentDescription = "", System.Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			if (callback != null)
			{
				callback(ErrorResult.Create(LoginNotAvailable));
			}
		}

		/// <summary>Without a login no request is sent: the callback gets an error.</summary>
		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			if (callback != null)
			{
				callback(ErrorResult.Create(LoginNotAvailable));
			}
		}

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
