// Stand-in for DOTween (DG.Tweening): Tween and Tweener, which move through their delay, loops and callbacks as game time passes.
using System;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using UnityEngine;

namespace DG.Tweening
{
	/// <summary>Why a tween moves: a player-loop update, or Complete with or without a Sequence's own callbacks.</summary>
	internal enum UpdateMode
	{
		Update,
		Goto,
		GotoSilent
	}

	/// <summary>
	/// A tween's time: after its delay it runs for duration seconds per loop (loops -1 for endless,
	/// each loop restarting from the start). Each move fires OnUpdate, then OnStepComplete once per
	/// finished loop, then OnComplete when the last loop ends; a root tween with autoKill is then
	/// killed. A tween nested in a Sequence is moved by that Sequence instead of the update loop.
	/// </summary>
	public abstract class Tween
	{
		internal object m_Target;

		internal object m_Id;

		internal float m_Duration;

		internal int m_Loops = 1;

		internal float m_Delay;

		internal float m_ElapsedDelay;

		internal bool m_AutoKill = true;

		internal bool m_IndependentUpdate;

		internal bool m_Active = true;

		internal bool m_Playing = true;

		internal bool m_CreationLocked;

		internal bool m_StartupDone;

		internal bool m_Complete;

		internal Ease m_Ease = Ease.OutQuad;

		internal AnimationCurve m_EaseCurve;

		internal Sequence m_SequenceParent;

		/// <summary>The loop in progress, from 0.</summary>
		internal int m_Loop;

		/// <summary>The time within the loop in progress, 0 to duration.</summary>
		internal float m_Position;

		internal TweenCallback m_OnUpdate;

		internal TweenCallback m_OnStepComplete;

		internal TweenCallback m_OnComplete;

		internal float FullDuration => m_Loops < 0 ? float.PositiveInfinity : m_Duration * m_Loops;

		internal float Elapsed => m_Loop * m_Duration + m_Position;

		internal Tween Root
		{
			get
			{
				Tween t = this;
				while (t.m_SequenceParent != null)
				{
					t = t.m_SequenceParent;
				}
				return t;
			}
		}

		/// <summary>Runs once, when the tween first moves: a tweener reads its start value here.</summary>
		internal abstract void Startup();

		/// <summary>Moves forward within the loop in progress, from one time to a later one.</summary>
		internal abstract void ApplyForward(float from, float to, UpdateMode mode);

		/// <summary>Puts the tween back at the start of a loop, without callbacks.</summary>
		internal abstract void ApplyRewind();

		/// <summary>False, after killing the tween, when the object it animates has been destroyed.</summary>
		internal virtual bool TargetAlive() => true;

		/// <summary>One player-loop step of a root tween: the delay first, then the tween's own time.</summary>
		internal void Advance(float deltaTime)
		{
			if (m_ElapsedDelay < m_Delay)
			{
				m_ElapsedDelay += deltaTime;
				if (m_ElapsedDelay < m_Delay)
				{
					return;
				}
				deltaTime = m_ElapsedDelay - m_Delay;
				m_ElapsedDelay = m_Delay;
			}
			MoveTo(Elapsed + deltaTime, UpdateMode.Update);
		}

		/// <summary>Moves forward to the given time since the start (loops included), firing the callbacks passed.</summary>
		internal void MoveTo(float to, UpdateMode mode)
		{
			if (!m_Active || m_Complete || !TargetAlive())
			{
				return;
			}
			if (!m_StartupDone)
			{
				m_StartupDone = true;
				m_CreationLocked = true;
				Startup();
				if (!m_Active)
				{
					return;
				}
			}
			if (to > FullDuration)
			{
				to = FullDuration;
			}
			int steps = 0;
			bool completed = false;
			while (true)
			{
				float local = to - m_Loop * m_Duration;
				float from = m_Position;
				if (local < m_Duration)
				{
					m_Position = local;
					ApplyForward(from, local, mode);
					break;
				}
				m_Position = m_Duration;
				ApplyForward(from, m_Duration, mode);
				if (!m_Active || m_Complete)
				{
					return;
				}
				steps++;
				if (m_Loops >= 0 && m_Loop + 1 >= m_Loops)
				{
					m_Complete = completed = true;
					m_Playing = false;
					break;
				}
				if (m_Duration <= 0f)
				{
					// An endless loop of no length ends one loop per move.
					break;
				}
				m_Loop++;
				m_Position = 0f;
				RestartLoop();
			}
			if (!m_Active || m_Complete && !completed)
			{
				// Killed, or completed by a call from one of its own callbacks, which fired the rest.
				return;
			}
			Fire(m_OnUpdate);
			if (mode == UpdateMode.Update)
			{
				for (int i = 0; i < steps && m_Active; i++)
				{
					Fire(m_OnStepComplete);
				}
			}
			if (completed && m_Active)
			{
				Fire(m_OnComplete);
				if (m_AutoKill && m_SequenceParent == null)
				{
					DoKill();
				}
			}
		}

		/// <summary>A new loop starts from the start values again.</summary>
		internal virtual void RestartLoop()
		{
		}

		/// <summary>Back to the start of the first loop (the values the tween started from), without callbacks.</summary>
		internal void Rewind()
		{
			if (!m_StartupDone || !m_Active || !TargetAlive())
			{
				return;
			}
			m_Loop = 0;
			m_Position = 0f;
			m_Complete = false;
			ApplyRewind();
		}

		/// <summary>Plays again from the start, its delay included.</summary>
		internal void DoRestart()
		{
			Rewind();
			m_Complete = false;
			m_ElapsedDelay = 0f;
			m_Playing = true;
		}

		/// <summary>Jumps to the end: OnUpdate and OnComplete fire; a Sequence's own callbacks only if asked.</summary>
		internal void DoComplete(bool withCallbacks)
		{
			if (!m_Active || m_SequenceParent != null || m_Loops < 0 || m_Complete)
			{
				return;
			}
			m_ElapsedDelay = m_Delay;
			MoveTo(FullDuration, withCallbacks ? UpdateMode.Goto : UpdateMode.GotoSilent);
		}

		internal virtual void DoKill()
		{
			if (!m_Active)
			{
				return;
			}
			m_Active = false;
			m_Playing = false;
			TweenManager.Remove(this);
		}

		/// <summary>Calls a callback; an exception in it is logged as a warning and does not stop the tween (DOTween's safe mode).</summary>
		internal static void Fire(TweenCallback callback)
		{
			if (callback == null)
			{
				return;
			}
			try
			{
				callback();
			}
			catch (Exception e)
			{
				Debug.LogWarning("DOTween: an error inside a tween callback was taken care of: " + e);
			}
		}
	}

	/// <summary>A tween that moves one value from its start to its end value with an ease.</summary>
	public abstract class Tweener : Tween
	{
		/// <summary>Sets the value for the given eased progress (0 at the start, 1 at the end).</summary>
		internal abstract void Evaluate(float eased);

		internal override void ApplyForward(float from, float to, UpdateMode mode) => Apply(to);

		internal override void ApplyRewind() => Apply(0f);

		void Apply(float position)
		{
			Evaluate(EaseManager.Evaluate(m_Ease, m_EaseCurve, position, m_Duration));
		}

		internal override bool TargetAlive()
		{
			if (m_Target is UnityEngine.Object o && !o)
			{
				Debug.LogWarning("DOTween: the target of a tween has been destroyed; the tween is killed.");
				Root.DoKill();
				return false;
			}
			return true;
		}
	}
}
