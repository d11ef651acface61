// Stand-in for Unity's Random: seedable, so runs and tests repeat.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_Random = new System.Random(0);

		public static void InitState(int seed)
		{
			s_Random = new System.Random(seed);
		}

		/// <summary>An int from min (inclusive) to max (exclusive); min when max is not above it.</summary>
		public static int Range(int min, int max) => max > min ? s_Random.Next(min, max) : min;

		/// <summary>A float from min to max, both inclusive.</summary>
		public static float Range(float min, float max) => min + (float)s_Random.NextDouble() * (max - min);

		public static float value => (float)s_Random.NextDouble();
	}
}
