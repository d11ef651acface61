// Stand-in for Unity's coroutines and yield instructions: each step runs in the player loop of Player.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;

		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();

		internal readonly IEnumerator m_Routine;

		internal bool m_Done;

		internal int m_LastStepFrame = -1;

		/// <summary>What the top routine waits for; null means the next frame.</summary>
		internal object m_Waiting;

		internal float m_ResumeTime;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_Owner = owner;
			m_Routine = routine;
			m_Stack.Push(routine);
		}

		internal void Stop()
		{
			m_Done = true;
		}

		internal bool Ready
		{
			get
			{
				switch (m_Waiting)
				{
					case null:
						return true;
					case WaitForSeconds _:
						return Time.time >= m_ResumeTime;
					case CustomYieldInstruction custom:
						return !custom.keepWaiting;
					case Coroutine other:
						return other.m_Done;
					case AsyncOperation operation:
						return operation.isDone;
					case WaitForEndOfFrame _:
						return false;
					default:
						return true;
				}
			}
		}

		/// <summary>Runs the routine until it yields something to wait for, or ends.</summary>
		internal void Step()
		{
			m_LastStepFrame = Time.frameCount;
			while (!m_Done)
			{
				IEnumerator top = m_Stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					m_Done = true;
					Debug.LogException(e);
					return;
				}
				if (m_Done)
				{
					return;
				}
				if (!more)
				{
					m_Stack.Pop();
					if (m_Stack.Count == 0)
					{
						m_Done = true;
						return;
					}
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested)
				{
					m_Stack.Push(nested);
					continue;
				}
				m_Waiting = current;
				if (current is WaitForSeconds wait)
				{
					m_ResumeTime = Time.time + wait.m_Seconds;
				}
				return;
			}
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current => null;

		public bool MoveNext() => keepWaiting;

		public void Reset()
		{
		}
	}

	public sealed class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float m_ResumeTime;

		public WaitForSecondsRealtime(float time)
		{
			// The end time is fixed here, when the instruction is made, so an instance kept and
			// yielded again does not wait anew; Unity's version starts its wait when first checked
			// and restarts it after each finished wait.
			m_ResumeTime = Time.realtimeSinceStartup + time;
		}

		public override bool keepWaiting => Time.realtimeSinceStartup < m_ResumeTime;
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;

		public WaitUntil(Func<bool> predicate)
		{
			m_Predicate = predicate;
		}

		public override bool keepWaiting => !m_Predicate();
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;

		public WaitWhile(Func<bool> predicate)
		{
			m_Predicate = predicate;
		}

		public override bool keepWaiting => m_Predicate();
	}
}
