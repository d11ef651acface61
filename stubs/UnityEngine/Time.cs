// Stand-in for Unity's Time: a fixed step per frame, so runs are repeatable.
namespace UnityEngine
{
	public static class Time
	{
		/// <summary>The real seconds that one frame of the stand-in player loop stands for.</summary>
		public const float FrameStep = 1f / 30f;

		public static float timeScale { get; set; } = 1f;

		public static float time { get; private set; }

		public static float deltaTime { get; private set; }

		public static float unscaledTime { get; private set; }

		public static float unscaledDeltaTime { get; private set; }

		public static float realtimeSinceStartup => unscaledTime;

		public static int frameCount { get; private set; }

		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = FrameStep;
			deltaTime = FrameStep * timeScale;
			unscaledTime += unscaledDeltaTime;
			time += deltaTime;
		}

		internal static void Reset()
		{
			frameCount = 0;
			time = unscaledTime = deltaTime = unscaledDeltaTime = 0f;
			timeScale = 1f;
		}
	}
}
