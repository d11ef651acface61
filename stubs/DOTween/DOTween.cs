// Stand-in for DOTween (DG.Tweening): the DOTween class that makes generic tweens and sequences and restarts tweens by target and id.
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		/// <summary>Makes a root tween: it starts playing and is advanced from the next player-loop update.</summary>
		internal static T Create<T>(T t, object target) where T : Tween
		{
			t.m_Target = target;
			TweenManager.Add(t);
			return t;
		}

		public static TweenerCore<int, int, NoOptions> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
		{
			return Create(new TweenerCore<int, int, NoOptions>(IntPlugin.Instance, getter, setter, endValue, duration), null);
		}

		public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return Create(new TweenerCore<float, float, FloatOptions>(FloatPlugin.Instance, getter, setter, endValue, duration), null);
		}

		public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
		{
			return Create(new TweenerCore<Vector2, Vector2, VectorOptions>(Vector2Plugin.Instance, getter, setter, endValue, duration), null);
		}

		public static Sequence Sequence()
		{
			return Create(new DG.Tweening.Sequence(), null);
		}

		/// <summary>Kills the live root tweens with this target or id; returns how many.</summary>
		public static int Kill(object targetOrId)
		{
			int count = 0;
			foreach (Tween t in TweenManager.Active())
			{
				if (t.m_Active && t.m_SequenceParent == null && (Equals(t.m_Target, targetOrId) || Equals(t.m_Id, targetOrId)))
				{
					t.Kill();
					count++;
				}
			}
			return count;
		}

		/// <summary>Restarts (from the start, delay included) the live tweens with this target and id; returns how many.</summary>
		public static int Restart(object target, object id)
		{
			int count = 0;
			foreach (Tween t in TweenManager.Active())
			{
				if (t.m_Active && Equals(t.m_Target, target) && Equals(t.m_Id, id))
				{
					t.DoRestart();
					count++;
				}
			}
			return count;
		}
	}
}
