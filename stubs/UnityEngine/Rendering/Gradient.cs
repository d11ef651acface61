// Stand-in for Unity's Gradient, GradientColorKey, GradientAlphaKey and GradientMode: colour and alpha keys kept sorted by time.
using System;

namespace UnityEngine
{
	public enum GradientMode
	{
		Blend,
		Fixed
	}

	[Serializable]
	public struct GradientColorKey
	{
		public Color color;

		public float time;

		public GradientColorKey(Color col, float time)
		{
			color = col;
			this.time = time;
		}
	}

	[Serializable]
	public struct GradientAlphaKey
	{
		public float alpha;

		public float time;

		public GradientAlphaKey(float alpha, float time)
		{
			this.alpha = alpha;
			this.time = time;
		}
	}

	[Serializable]
	public class Gradient
	{
		[SerializeField]
		GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };

		[SerializeField]
		GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

		[SerializeField]
		GradientMode m_Mode = GradientMode.Blend;

		/// <summary>A copy of the colour keys, ordered by time.</summary>
		public GradientColorKey[] colorKeys => (GradientColorKey[])m_ColorKeys.Clone();

		/// <summary>A copy of the alpha keys, ordered by time.</summary>
		public GradientAlphaKey[] alphaKeys => (GradientAlphaKey[])m_AlphaKeys.Clone();

		public GradientMode mode
		{
			get { return m_Mode; }
			set { m_Mode = value; }
		}

		/// <summary>Sets both key lists; Unity keeps at most 8 keys of each, sorted by time.</summary>
		public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
		{
			if (colorKeys == null || alphaKeys == null)
			{
				throw new ArgumentNullException(colorKeys == null ? "colorKeys" : "alphaKeys");
			}
			m_ColorKeys = Sorted(colorKeys, k => k.time);
			m_AlphaKeys = Sorted(alphaKeys, k => k.time);
		}

		static T[] Sorted<T>(T[] keys, Func<T, float> time)
		{
			T[] copy = new T[Math.Min(keys.Length, 8)];
			Array.Copy(keys, copy, copy.Length);
			float[] times = Array.ConvertAll(copy, k => Mathf.Clamp01(time(k)));
			Array.Sort(times, copy);
			return copy;
		}
	}
}
