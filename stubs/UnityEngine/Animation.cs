// Stand-in for Unity's legacy Animation, AnimationState and AnimationClip: named clips that play for their length in the player loop and draw nothing.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// An animation clip keeps no curves; only its name and length. The stand-in has no clip data,
	/// so a clip is 1 second long.
	/// </summary>
	public class AnimationClip : Object
	{
		internal const float DefaultLength = 1f;

		[SerializeField]
		float m_Length = DefaultLength;

		public float length => m_Length;
	}

	public class AnimationState
	{
		internal AnimationClip m_Clip;

		internal float m_Time;

		internal bool m_Enabled;

		internal AnimationState(string name, AnimationClip clip)
		{
			this.name = name;
			m_Clip = clip;
		}

		public string name { get; set; }

		internal float length => m_Clip != null ? m_Clip.length : AnimationClip.DefaultLength;
	}

	/// <summary>
	/// Plays named states. A state whose clip the component does not hold (the stand-in loads no
	/// clip data) is made on Play with a clip of the default length. A playing state's time
	/// advances by Time.deltaTime in Update while the component is enabled and active; when it
	/// reaches the clip's length the state stops and the next state queued by PlayQueued starts.
	/// </summary>
	public sealed class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> m_States = new List<AnimationState>();

		readonly Queue<AnimationState> m_Queue = new Queue<AnimationState>();

		AnimationState Find(string name) => m_States.Find(s => s.name == name);

		AnimationState FindOrMake(string name)
		{
			AnimationState state = Find(name);
			if (state == null)
			{
				var clip = new AnimationClip { name = name };
				state = new AnimationState(name, clip);
				m_States.Add(state);
			}
			return state;
		}

		public bool isPlaying => m_States.Exists(s => s.m_Enabled);

		public bool IsPlaying(string name)
		{
			AnimationState state = Find(name);
			return state != null && state.m_Enabled;
		}

		public AnimationClip GetClip(string name) => Find(name)?.m_Clip;

		public bool Play(string animation)
		{
			AnimationState state = FindOrMake(animation);
			m_Queue.Clear();
			foreach (AnimationState other in m_States)
			{
				if (other != state)
				{
					other.m_Enabled = false;
					other.m_Time = 0f;
				}
			}
			state.m_Time = 0f;
			state.m_Enabled = true;
			return true;
		}

		public AnimationState PlayQueued(string animation)
		{
			AnimationState state = FindOrMake(animation);
			if (isPlaying)
			{
				m_Queue.Enqueue(state);
			}
			else
			{
				state.m_Time = 0f;
				state.m_Enabled = true;
			}
			return state;
		}

		public void Stop()
		{
			m_Queue.Clear();
			foreach (AnimationState state in m_States)
			{
				state.m_Enabled = false;
				state.m_Time = 0f;
			}
		}

		public IEnumerator GetEnumerator() => m_States.ToArray().GetEnumerator();

		void Update()
		{
			float delta = Time.deltaTime;
			foreach (AnimationState state in m_States.ToArray())
			{
				if (!state.m_Enabled)
				{
					continue;
				}
				state.m_Time += delta;
				if (state.m_Time >= state.length)
				{
					float overshoot = state.m_Time - state.length;
					state.m_Enabled = false;
					state.m_Time = 0f;
					if (m_Queue.Count > 0)
					{
						AnimationState next = m_Queue.Dequeue();
						next.m_Enabled = true;
						next.m_Time = overshoot;
					}
				}
			}
		}
	}
}
