// Stand-in for Unity's Animator, AnimatorStateInfo and StateMachineBehaviour: parameters and a current state whose time advances in the player loop; nothing is drawn.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal int m_Name;

		internal float m_NormalizedTime;

		internal float m_Length;



		public float normalizedTime => m_NormalizedTime;

		public float length => m_Length;
	}

	/// <summary>
	/// No controller data is loaded, so there are no transitions: parameters are kept as set and
	/// read back, and the current state is the one last played (by Play, or by a PlayableGraph that
	/// drives this Animator). A state lasts its clip's length, 1 second where no clip is known;
	/// its time advances by Time.deltaTime in Update while the component is enabled and active, so
	/// normalizedTime passes 1 once the length has gone by.
	/// </summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<int, object> m_Parameters = new Dictionary<int, object>();

		int m_State;

		float m_StateTime;

		float m_StateLength = AnimationClip.DefaultLength;

		public bool applyRootMotion { get; set; }

		static uint[] s_CrcTable;

		/// <summary>The id of a parameter or state name: the CRC-32 of its UTF-8 bytes.</summary>
		public static int StringToHash(string name)
		{
			if (s_CrcTable == null)
			{
				var table = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++)
					{
						c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					}
					table[n] = c;
				}
				s_CrcTable = table;
			}
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in Encoding.UTF8.GetBytes(name ?? string.Empty))
			{
				crc = s_CrcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
			}
			return (int)(crc ^ 0xFFFFFFFFu);
		}

		T Get<T>(int id)
		{
			return m_Parameters.TryGetValue(id, out object value) && value is T typed ? typed : default(T);
		}

		public void SetTrigger(string name) => SetTrigger(StringToHash(name));

		public void SetTrigger(int id) => m_Parameters[id] = true;

		public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);

		public void SetBool(int id, bool value) => m_Parameters[id] = value;

		public bool GetBool(string name) => GetBool(StringToHash(name));

		public bool GetBool(int id) => Get<bool>(id);

		public float GetFloat(int id) => Get<float>(id);

		public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);

		public void SetFloat(int id, float value) => m_Parameters[id] = value;



		public void Play(string stateName) => Play(StringToHash(stateName));

		public void Play(int stateNameHash)
		{
			PlayState(stateNameHash, AnimationClip.DefaultLength);
		}

		internal void PlayState(int state, float length)
		{
			m_State = state;
			m_StateTime = 0f;
			m_StateLength = length > 0f ? length : AnimationClip.DefaultLength;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { m_Name = m_State, m_NormalizedTime = m_StateTime / m_StateLength, m_Length = m_StateLength };
		}

		void Update()
		{
			m_StateTime += Time.deltaTime;
		}
	}

	/// <summary>A behaviour of an animator state; the stand-in loads no controllers, so none is ever entered.</summary>
	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}
	}
}
