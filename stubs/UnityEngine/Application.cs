// Stand-in for Unity's Application: data folders, platform, log events and Quit.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

		static string s_PersistentDataPath;

		/// <summary>Where PlayerPrefs and the game's saves live; the host sets it, by default a folder in the user's profile.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (s_PersistentDataPath == null)
				{
					s_PersistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Program");
				}
				Directory.CreateDirectory(s_PersistentDataPath);
				return s_PersistentDataPath;
			}
			set
			{
				s_PersistentDataPath = value;
				PlayerPrefs.Reload();
			}
		}

		/// <summary>The build's data folder: Resources and StreamingAssets beside the game's assembly.</summary>
		public static string dataPath => AppContext.BaseDirectory;

		/// <summary>The build's streaming assets: src/Resources/StreamingAssets copied beside the game.</summary>
		public static string streamingAssetsPath => Path.Combine(dataPath, "Resources", "StreamingAssets");

		public static string version => "1.0.0";

		public static string absoluteURL => string.Empty;

		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

		public static bool isMobilePlatform => false;

		public static bool isPlaying => true;

		public static event LogCallback logMessageReceived;

		public static event Action quitting;

		internal static void RaiseLog(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);

		internal static void RaiseQuitting() => quitting?.Invoke();

		/// <summary>A device opens the browser here; the stand-in only logs the address.</summary>
		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL " + url);
		}

		/// <summary>There is no advertising id on this machine: the request is refused and the callback never runs.</summary>
		public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod) => false;

		public static void Quit()
		{
			Player.Quit();
		}
	}

	public enum RuntimePlatform
	{
		OSXPlayer = 1,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}
}
