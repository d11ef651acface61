// Stand-in for Unity's AudioSource and AudioClip: a source that plays clips for their length in real time and makes no sound.
namespace UnityEngine
{
	/// <summary>
	/// A clip keeps its name and length. The stand-in loads no sound data, so a clip is 1 second
	/// long.
	/// </summary>
	public sealed class AudioClip : Object
	{
		[SerializeField]
		float m_Length = 1f;

		public float length => m_Length;
	}

	/// <summary>
	/// Play plays the clip (not while the source is disabled or inactive); PlayOneShot plays a clip
	/// once beside it. Either counts as playing until its clip's length has passed in real time
	/// (Time.unscaledTime, as sound ignores timeScale); Stop, or disabling the source, ends both.
	/// </summary>
	public class AudioSource : Behaviour
	{
		[SerializeField]
		AudioClip m_Clip;

		[SerializeField]
		float m_Volume = 1f;

		/// <summary>A looping source (set in its scene or prefab) plays its clip until stopped.</summary>
		[SerializeField]
		bool m_Loop;

		bool m_Playing;

		float m_PlayEnd;

		float m_OneShotEnd;

		public AudioClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; }
		}

		public float volume
		{
			get { return m_Volume; }
			set { m_Volume = Mathf.Clamp01(value); }
		}

		public bool isPlaying
		{
			get
			{
				float now = Time.unscaledTime;
				return m_Playing && (m_Loop || now < m_PlayEnd) || now < m_OneShotEnd;
			}
		}

		public void Play()
		{
			if (!isActiveAndEnabled || !m_Clip)
			{
				return;
			}
			m_Playing = true;
			m_PlayEnd = Time.unscaledTime + m_Clip.length;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (!isActiveAndEnabled || !clip)
			{
				return;
			}
			m_OneShotEnd = Mathf.Max(m_OneShotEnd, Time.unscaledTime + clip.length);
		}

		public void Stop()
		{
			m_Playing = false;
			m_OneShotEnd = 0f;
		}

		void OnDisable()
		{
			Stop();
		}
	}
}
