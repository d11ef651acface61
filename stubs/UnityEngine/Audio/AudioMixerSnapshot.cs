// Stand-in for Unity's UnityEngine.Audio.AudioMixerSnapshot: a mixer state that transitions take to; nothing is mixed.
namespace UnityEngine.Audio
{
	public class AudioMixerSnapshot : Object
	{
		/// <summary>The snapshot that the last transition went to, and when it is reached (Time.unscaledTime).</summary>
		internal static AudioMixerSnapshot s_Target;

		internal static float s_ReachedAt;

		public void TransitionTo(float timeToReach)
		{
			s_Target = this;
			s_ReachedAt = Time.unscaledTime + Mathf.Max(0f, timeToReach);
		}
	}
}
