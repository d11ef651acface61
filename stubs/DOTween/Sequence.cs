// Stand-in for DOTween (DG.Tweening): Sequence, which plays nested tweens and callbacks at their time positions.
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;

namespace DG.Tweening
{
	/// <summary>
	/// A timeline of nested tweens and callbacks. A nested tween's delay moves its insert position
	/// and is then dropped; endless loops of a nested tween count as one loop. The Sequence's
	/// duration is the end of its last nested item. Its time is not eased.
	/// </summary>
	public sealed class Sequence : Tween
	{
		sealed class Item
		{
			public float position;

			public Tween tween;

			public TweenCallback callback;
		}

		List<Item> m_Items = new List<Item>();

		float m_LastInsertTime;

		/// <summary>True until the first move of a loop, so callbacks at the loop's start fire.</summary>
		bool m_Fresh = true;

		internal Sequence()
		{
			m_Ease = Ease.Linear;
		}

		bool CanAdd(Tween t)
		{
			return !m_CreationLocked && m_Active && t != null && t != this && t.m_Active && t.m_SequenceParent == null;
		}

		internal void DoInsert(float at, Tween t)
		{
			if (!CanAdd(t))
			{
				return;
			}
			TweenManager.Remove(t);
			t.m_SequenceParent = this;
			t.m_CreationLocked = true;
			t.m_AutoKill = false;
			if (t.m_Loops < 0)
			{
				t.m_Loops = 1;
			}
			at += t.m_Delay;
			t.m_Delay = t.m_ElapsedDelay = 0f;
			m_Items.Add(new Item { position = at, tween = t });
			float end = at + t.FullDuration;
			if (end > m_Duration)
			{
				m_Duration = end;
			}
		}

		internal void DoAppend(Tween t)
		{
			if (CanAdd(t))
			{
				m_LastInsertTime = m_Duration;
				DoInsert(m_Duration, t);
			}
		}

		internal void DoJoin(Tween t) => DoInsert(m_LastInsertTime, t);

		internal void DoAppendInterval(float interval)
		{
			if (!m_CreationLocked)
			{
				m_LastInsertTime = m_Duration;
				m_Duration += interval;
			}
		}

		internal void DoPrependInterval(float interval)
		{
			if (!m_CreationLocked)
			{
				foreach (Item item in m_Items)
				{
					item.position += interval;
				}
				m_LastInsertTime = 0f;
				m_Duration += interval;
			}
		}

		internal void DoInsertCallback(float at, TweenCallback callback)
		{
			if (!m_CreationLocked && callback != null)
			{
				m_LastInsertTime = at;
				m_Items.Add(new Item { position = at, callback = callback });
				if (at > m_Duration)
				{
					m_Duration = at;
				}
			}
		}

		internal override void Startup()
		{
			// Items run in time order; items at the same time in the order they were added.
			m_Items = m_Items.OrderBy(i => i.position).ToList();
			m_Fresh = true;
		}

		internal override void ApplyForward(float from, float to, UpdateMode mode)
		{
			bool fresh = m_Fresh;
			m_Fresh = false;
			foreach (Item item in m_Items.ToArray())
			{
				if (!m_Active)
				{
					return;
				}
				if (item.callback != null)
				{
					bool passed = (fresh ? item.position >= from : item.position > from) && item.position <= to;
					if (passed && mode != UpdateMode.GotoSilent)
					{
						Fire(item.callback);
					}
				}
				else if (to >= item.position)
				{
					item.tween.MoveTo(to - item.position, mode);
				}
			}
		}

		internal override void RestartLoop() => ApplyRewind();

		internal override void ApplyRewind()
		{
			m_Fresh = true;
			for (int i = m_Items.Count - 1; i >= 0; i--)
			{
				m_Items[i].tween?.Rewind();
			}
		}

		internal override void DoKill()
		{
			if (!m_Active)
			{
				return;
			}
			base.DoKill();
			foreach (Item item in m_Items)
			{
				item.tween?.DoKill();
			}
		}
	}
}
