/*
 * Static bridge to the Android Java class named by AndroidClassPath. AppOpen creates and caches
 * the AndroidJavaClass and sends the app id, an optional game user id and a graphics device
 * string. Purchase, SendEvent and the tracking setters check the cached class and only log an
 * error when AppOpen has not run yet, so AppOpen has to come first. LogEnable also works before
 * AppOpen. SendEvent passes custom parameters as three typed maps, and LevelAttempt goes through
 * SendEvent.
 */
using UnityEngine;

namespace BackOfficeSDK {
	public sealed class BackOffice {
		
		private static string AndroidClassPath = "com.playwar.backoffice.unity.BackOfficeUnity";
		private static AndroidJavaClass _cacheJavaClass;
		
		public static void AppOpen(string appId) {
			AppOpen(appId, null);
		}

		public static void AppOpen(string appId, string gameUserId) {
			// Each call creates a new instance and replaces the cached one.
			_cacheJavaClass = new AndroidJavaClass(AndroidClassPath);
			// Joins vendor and device name with one space, for example vendor "X" and name "Y"
			// give "X Y".
			string graphicsDevice = SystemInfo.graphicsDeviceVendor + " " + SystemInfo.graphicsDeviceName;
			_cacheJavaClass.CallStatic("appOpen", appId, gameUserId, graphicsDevice);
		}

		public static void Purchase(double price, string currency, string productId, string transactionId = null) {
			if (_cacheJavaClass == null)
			{
				Debug.Log(@"[BackOffice][Purchase] Error: before sending an event, you need to call the method ""AppOpen""");
				return;
			}

			// A missing transaction id is sent as an empty string instead of null.
			if (transactionId == null)
				transactionId = string.Empty;

			_cacheJavaClass.CallStatic("purchase", price, currency, productId, transactionId);
		}

		public static string GameUserId {
			set {
				if (_cacheJavaClass == null)
				{
					Debug.Log(@"[BackOffice][GameUserId] Error: before sending an event, you need to call the method ""AppOpen""");
					return;
				}

				_cacheJavaClass.CallStatic("setGameUserId", value);
			}
		}

		public static string TrackerId {
			set {
				if (_cacheJavaClass == null)
				{
					Debug.Log(@"[BackOffice][TrackerId] Error: before sending an event, you need to call the method ""AppOpen""");
					return;
				}

				_cacheJavaClass.CallStatic("setTrackerId", value);	
			}
		}

		public static string PushToken {
			set {
				if (_cacheJavaClass == null)
				{
					Debug.Log(@"[BackOffice][PushToken] Error: before sending an event, you need to call the method ""AppOpen""");
					return;
				}

				_cacheJavaClass.CallStatic("setPushToken", value);
			}
		}

		public static string Referrer {
			set {
				if (_cacheJavaClass == null)
				{
					Debug.Log(@"[BackOffice][Referrer] Error: before sending an event, you need to call the method ""AppOpen""");
					return;
				}

				_cacheJavaClass.CallStatic("setReferrer", value);
			}
		}

		public static string ClientVersion {
			set {
			}
		}

		public static bool LogEnable {
			set {
				if (_cacheJavaClass != null)
				{
					_cacheJavaClass.CallStatic("setLogEnable", value);
					return;
				}

				// Without a cached class, a temporary one is created for this call only; it does
				// not count as AppOpen for the other methods.
				AndroidJavaClass javaClass = new AndroidJavaClass(AndroidClassPath);
				javaClass.CallStatic("setLogEnable", value);
			}
		}

		public static void SendEvent(string eventName, CustomParams param = null) {
			if (_cacheJavaClass == null)
			{
				Debug.Log(@"[BackOffice][SendEvent] Error: before sending an event, you need to call the method ""AppOpen""");
				return;
			}

			// Parameters are split into double, long and string maps; with no param, all three map
			// arguments are sent as null.
			if (param != null)
			{
				_cacheJavaClass.CallStatic("sendEvent", eventName, param.DoubleMap(), param.LongMap(), param.StringMap());
				return;
			}
			_cacheJavaClass.CallStatic("sendEvent", eventName, null, null, null);
		}

		public static void LevelAttempt(LevelAttemptInfo levelAttemptInfo) {
			// Sent as a normal event named "EventsLevelAttempts", so the same AppOpen requirement
			// applies.
			SendEvent("EventsLevelAttempts", levelAttemptInfo.toCustomParams());
		}
	}
}
