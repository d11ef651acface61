// Stand-in for DOTween (DG.Tweening): TweenSettingsExtensions, the chained settings of tweens and the Sequence builders.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			if (t != null && t.m_Active)
			{
				t.m_Ease = ease;
				t.m_EaseCurve = null;
			}
			return t;
		}

		/// <summary>Eases with the curve, read from time 0 (start) to 1 (end).</summary>
		public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
		{
			if (t != null && t.m_Active)
			{
				t.m_EaseCurve = animCurve;
			}
			return t;
		}

		/// <summary>The target that DOTween.Kill(target) finds the tween by.</summary>
		public static T SetTarget<T>(this T t, object target) where T : Tween
		{
			if (t != null && t.m_Active)
			{
				t.m_Target = target;
			}
			return t;
		}

		/// <summary>No effect once the tween has started or is nested in a Sequence.</summary>
		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			if (t != null && t.m_Active && !t.m_CreationLocked)
			{
				t.m_Delay = delay < 0f ? 0f : delay;
			}
			return t;
		}

		/// <summary>-1 loops for ever; each loop restarts from the start. No effect once the tween has started or is nested.</summary>
		public static T SetLoops<T>(this T t, int loops) where T : Tween
		{
			if (t != null && t.m_Active && !t.m_CreationLocked)
			{
				t.m_Loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
			}
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null && t.m_Active)
			{
				t.m_OnComplete = action;
			}
			return t;
		}

		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null && t.m_Active)
			{
				t.m_OnUpdate = action;
			}
			return t;
		}

		/// <summary>Turns the path's target toward the point lookAhead (0 to 1 of the path) ahead of it.</summary>
		public static Tweener SetLookAt(this TweenerCore<Vector3, Path, PathOptions> t, float lookAhead)
		{
			if (t != null && t.m_Active)
			{
				t.m_PlugOptions.lookAhead = Mathf.Clamp(lookAhead, 0.0001f, 0.9999f);
			}
			return t;
		}

		public static Sequence Append(this Sequence s, Tween t)
		{
			s.DoAppend(t);
			return s;
		}

		/// <summary>Inserts the tween at the time of the last tween, interval or callback added.</summary>
		public static Sequence Join(this Sequence s, Tween t)
		{
			s.DoJoin(t);
			return s;
		}

		public static Sequence AppendInterval(this Sequence s, float interval)
		{
			s.DoAppendInterval(interval);
			return s;
		}

		/// <summary>Puts an empty interval at the start, moving everything already added later.</summary>
		public static Sequence PrependInterval(this Sequence s, float interval)
		{
			s.DoPrependInterval(interval);
			return s;
		}

		public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
		{
			s.DoInsertCallback(atPosition, callback);
			return s;
		}
	}
}
