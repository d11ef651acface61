// Stand-in for Unity's ParticleSystem with its main and emission modules: playing state and module values kept and read back; no particles.
namespace UnityEngine
{
	/// <summary>
	/// Play and Stop act on the system and on the particle systems below it, as Unity's default
	/// withChildren does. The modules are views on the system: values set through a copy of a
	/// module are set on the system.
	/// </summary>
	public sealed class ParticleSystem : Component
	{
		[SerializeField]
		float m_Duration = 5f;

		[SerializeField]
		bool m_EmissionEnabled = true;

		bool m_Playing;

		public struct MainModule
		{
			readonly ParticleSystem m_System;

			internal MainModule(ParticleSystem system)
			{
				m_System = system;
			}

			public float duration => m_System.m_Duration;
		}

		public struct EmissionModule
		{
			readonly ParticleSystem m_System;

			internal EmissionModule(ParticleSystem system)
			{
				m_System = system;
			}

			public bool enabled
			{
				get { return m_System.m_EmissionEnabled; }
				set { m_System.m_EmissionEnabled = value; }
			}
		}

		public MainModule main => new MainModule(this);

		public EmissionModule emission => new EmissionModule(this);


		public void Play()
		{
			foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>(true))
			{
				system.m_Playing = true;
			}
		}

		public void Stop()
		{
			foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>(true))
			{
				system.m_Playing = false;
			}
		}
	}
}
