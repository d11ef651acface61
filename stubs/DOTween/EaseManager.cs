// Stand-in for DOTween (DG.Tweening.Core.Easing): the ease functions (Penner's formulas) and AnimationCurve eases.
using System;
using UnityEngine;

namespace DG.Tweening.Core.Easing
{
	internal static class EaseManager
	{
		/// <summary>The eased progress (0 at the start, 1 at the end) at the given time of the given duration.</summary>
		internal static float Evaluate(Ease ease, AnimationCurve curve, float time, float duration)
		{
			if (duration <= 0f)
			{
				return 1f;
			}
			float p = time / duration;
			if (curve != null)
			{
				// The curve is read over its own length: from time 0 to the time of its last key.
				Keyframe[] keys = curve.keys;
				float length = keys.Length > 0 ? keys[keys.Length - 1].time : 1f;
				return curve.Evaluate(p * length);
			}
			switch (ease)
			{
				case Ease.Linear:
					return p;
				case Ease.InQuad:
					return p * p;
				case Ease.OutExpo:
					return p >= 1f ? 1f : 1f - (float)Math.Pow(2.0, -10.0 * p);
				case Ease.OutCirc:
					return (float)Math.Sqrt(Math.Max(0.0, 1.0 - (p - 1.0) * (p - 1.0)));
				default:
					return -p * (p - 2f);
			}
		}
	}
}
