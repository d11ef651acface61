// Stand-in for Unity's Screen, Resolution and SleepTimeout: a fixed portrait phone screen of 1080x1920 pixels.
namespace UnityEngine
{
	public static class Screen
	{
		/// <summary>Width of the stand-in screen in pixels.</summary>
		internal const int DefaultWidth = 1080;

		/// <summary>Height of the stand-in screen in pixels.</summary>
		internal const int DefaultHeight = 1920;

		public static int width => DefaultWidth;

		public static int height => DefaultHeight;

		public static Resolution currentResolution => new Resolution { width = DefaultWidth, height = DefaultHeight };

		/// <summary>SleepTimeout.NeverSleep, SleepTimeout.SystemSetting or seconds; kept and read back.</summary>
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public struct Resolution
	{
		public int width { get; set; }

		public int height { get; set; }
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;

		public const int SystemSetting = -2;
	}
}
