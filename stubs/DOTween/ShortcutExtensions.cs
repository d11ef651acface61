// Stand-in for DOTween (DG.Tweening): ShortcutExtensions, the tweens of a Transform's position, scale, rotation and path, and of a Material's float.
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		static TweenerCore<Vector3, Vector3, VectorOptions> Vector3Tween(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, AxisConstraint axis)
		{
			var t = new TweenerCore<Vector3, Vector3, VectorOptions>(Vector3Plugin.Instance, getter, setter, endValue, duration);
			t.m_PlugOptions.axisConstraint = axis;
			return DOTween.Create(t, target);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration)
		{
			return Vector3Tween(target, () => target.position, x => target.position = x, endValue, duration, AxisConstraint.None);
		}

		/// <summary>Moves only the world x; y and z keep whatever they are (another tween may move them).</summary>
		public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX(this Transform target, float endValue, float duration)
		{
			return Vector3Tween(target, () => target.position, x => target.position = x, new Vector3(endValue, 0f, 0f), duration, AxisConstraint.X);
		}

		/// <summary>Moves only the world y; x and z keep whatever they are (another tween may move them).</summary>
		public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration)
		{
			return Vector3Tween(target, () => target.position, x => target.position = x, new Vector3(0f, endValue, 0f), duration, AxisConstraint.Y);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			return Vector3Tween(target, () => target.localPosition, x => target.localPosition = x, endValue, duration, AxisConstraint.None);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return Vector3Tween(target, () => target.localScale, x => target.localScale = x, endValue, duration, AxisConstraint.None);
		}

		/// <summary>Scales all three axes to the same value.</summary>
		public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
		{
			return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
		}

		/// <summary>Turns the world rotation to the given Euler angles.</summary>
		public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			var t = new TweenerCore<Quaternion, Vector3, QuaternionOptions>(QuaternionPlugin.Instance, () => target.rotation, x => target.rotation = x, endValue, duration);
			t.m_PlugOptions.rotateMode = mode;
			return DOTween.Create(t, target);
		}

		/// <summary>Moves the world position from where it is when the tween starts through each waypoint in turn, at constant speed.</summary>
		public static TweenerCore<Vector3, Path, PathOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
		{
			return PathTween(target, path, duration, pathType, pathMode, resolution, false);
		}

		/// <summary>As DOPath, with the waypoints in the parent's space (local position).</summary>
		public static TweenerCore<Vector3, Path, PathOptions> DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
		{
			return PathTween(target, path, duration, pathType, pathMode, resolution, true);
		}

		static TweenerCore<Vector3, Path, PathOptions> PathTween(Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution, bool isLocal)
		{
			DOGetter<Vector3> getter = isLocal ? () => target.localPosition : () => target.position;
			DOSetter<Vector3> setter = isLocal ? x => target.localPosition = x : x => target.position = x;
			var t = new TweenerCore<Vector3, Path, PathOptions>(PathPlugin.Instance, getter, setter, new Path(pathType, path, resolution), duration);
			t.m_PlugOptions.mode = pathMode;
			t.m_PlugOptions.isLocal = isLocal;
			return DOTween.Create(t, target);
		}

		/// <summary>Tweens the named float property of the material.</summary>
		public static TweenerCore<float, float, FloatOptions> DOFloat(this Material target, float endValue, string property, float duration)
		{
			var t = new TweenerCore<float, float, FloatOptions>(FloatPlugin.Instance, () => target.GetFloat(property), x => target.SetFloat(property, x), endValue, duration);
			return DOTween.Create(t, target);
		}
	}
}
