// Stand-in for DOTween (DG.Tweening.Plugins): the plugins that compute a tweener's value from its start, end and eased progress.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Plugins
{
	internal interface ITweenPlugin<T1, T2, TPlugOptions> where TPlugOptions : struct
	{
		void Startup(TweenerCore<T1, T2, TPlugOptions> t);

		void Evaluate(TweenerCore<T1, T2, TPlugOptions> t, float eased);
	}

	internal sealed class IntPlugin : ITweenPlugin<int, int, NoOptions>
	{
		internal static readonly IntPlugin Instance = new IntPlugin();

		public void Startup(TweenerCore<int, int, NoOptions> t) => t.m_StartValue = t.m_Getter();

		public void Evaluate(TweenerCore<int, int, NoOptions> t, float eased)
		{
			t.m_Setter((int)Math.Round(t.m_StartValue + (t.m_EndValue - t.m_StartValue) * (double)eased));
		}
	}

	internal sealed class FloatPlugin : ITweenPlugin<float, float, FloatOptions>
	{
		internal static readonly FloatPlugin Instance = new FloatPlugin();

		public void Startup(TweenerCore<float, float, FloatOptions> t) => t.m_StartValue = t.m_Getter();

		public void Evaluate(TweenerCore<float, float, FloatOptions> t, float eased)
		{
			t.m_Setter(t.m_StartValue + (t.m_EndValue - t.m_StartValue) * eased);
		}
	}

	internal sealed class Vector2Plugin : ITweenPlugin<Vector2, Vector2, VectorOptions>
	{
		internal static readonly Vector2Plugin Instance = new Vector2Plugin();

		public void Startup(TweenerCore<Vector2, Vector2, VectorOptions> t) => t.m_StartValue = t.m_Getter();

		public void Evaluate(TweenerCore<Vector2, Vector2, VectorOptions> t, float eased)
		{
			t.m_Setter(t.m_StartValue + (t.m_EndValue - t.m_StartValue) * eased);
		}
	}

	/// <summary>A Vector3 tween; with an axis constraint only that axis moves and the others keep their current values.</summary>
	internal sealed class Vector3Plugin : ITweenPlugin<Vector3, Vector3, VectorOptions>
	{
		internal static readonly Vector3Plugin Instance = new Vector3Plugin();

		public void Startup(TweenerCore<Vector3, Vector3, VectorOptions> t) => t.m_StartValue = t.m_Getter();

		public void Evaluate(TweenerCore<Vector3, Vector3, VectorOptions> t, float eased)
		{
			Vector3 start = t.m_StartValue;
			Vector3 end = t.m_EndValue;
			switch (t.m_PlugOptions.axisConstraint)
			{
				case AxisConstraint.X:
				{
					Vector3 v = t.m_Getter();
					v.x = start.x + (end.x - start.x) * eased;
					t.m_Setter(v);
					break;
				}
				case AxisConstraint.Y:
				{
					Vector3 v = t.m_Getter();
					v.y = start.y + (end.y - start.y) * eased;
					t.m_Setter(v);
					break;
				}
				default:
					t.m_Setter(Vector3.LerpUnclamped(start, end, eased));
					break;
			}
		}
	}

	/// <summary>A colour tween; alphaOnly (DOFade) changes only the alpha and keeps the current red, green and blue.</summary>
	internal sealed class ColorPlugin : ITweenPlugin<Color, Color, ColorOptions>
	{
		internal static readonly ColorPlugin Instance = new ColorPlugin();

		public void Startup(TweenerCore<Color, Color, ColorOptions> t) => t.m_StartValue = t.m_Getter();

		public void Evaluate(TweenerCore<Color, Color, ColorOptions> t, float eased)
		{
			Color s = t.m_StartValue;
			Color e = t.m_EndValue;
			if (t.m_PlugOptions.alphaOnly)
			{
				Color c = t.m_Getter();
				c.a = s.a + (e.a - s.a) * eased;
				t.m_Setter(c);
				return;
			}
			t.m_Setter(new Color(s.r + (e.r - s.r) * eased, s.g + (e.g - s.g) * eased, s.b + (e.b - s.b) * eased, s.a + (e.a - s.a) * eased));
		}
	}

	/// <summary>
	/// A rotation tween to Euler angles. It starts from the current Euler angles; in Fast mode each
	/// axis turns the short way (at most 180 degrees).
	/// </summary>
	internal sealed class QuaternionPlugin : ITweenPlugin<Quaternion, Vector3, QuaternionOptions>
	{
		internal static readonly QuaternionPlugin Instance = new QuaternionPlugin();

		public void Startup(TweenerCore<Quaternion, Vector3, QuaternionOptions> t)
		{
			Vector3 start = t.m_Getter().eulerAngles;
			t.m_StartValue = start;
			t.m_ChangeValue = new Vector3(Shortest(t.m_EndValue.x - start.x), Shortest(t.m_EndValue.y - start.y), Shortest(t.m_EndValue.z - start.z));
		}

		static float Shortest(float delta)
		{
			delta %= 360f;
			if (delta > 180f)
			{
				delta -= 360f;
			}
			else if (delta < -180f)
			{
				delta += 360f;
			}
			return delta;
		}

		public void Evaluate(TweenerCore<Quaternion, Vector3, QuaternionOptions> t, float eased)
		{
			t.m_Setter(Quaternion.Euler(t.m_StartValue + t.m_ChangeValue * eased));
		}
	}

	/// <summary>
	/// A path tween: the position at the eased share of the path's length. With a look-ahead the
	/// transform turns toward the point that far ahead: in TopDown2D mode about Z only, with its
	/// right (x) axis along the path; in Full3D mode with its forward (z) axis along the path.
	/// </summary>
	internal sealed class PathPlugin : ITweenPlugin<Vector3, Path, PathOptions>
	{
		internal static readonly PathPlugin Instance = new PathPlugin();

		public void Startup(TweenerCore<Vector3, Path, PathOptions> t) => t.m_EndValue.Build(t.m_Getter());

		public void Evaluate(TweenerCore<Vector3, Path, PathOptions> t, float eased)
		{
			Vector3 position = t.m_EndValue.GetPoint(eased);
			t.m_Setter(position);
			PathOptions options = t.m_PlugOptions;
			if (options.lookAhead <= 0f || !(t.m_Target is Transform transform))
			{
				return;
			}
			Vector3 direction = t.m_EndValue.GetPoint(Math.Min(1f, eased + options.lookAhead)) - position;
			if (direction.sqrMagnitude < 1E-10f)
			{
				// At the end of the path there is nothing ahead; the last facing stays.
				return;
			}
			Quaternion rotation = options.mode == PathMode.TopDown2D
				? Quaternion.Euler(0f, 0f, (float)Math.Atan2(direction.y, direction.x) * Mathf.Rad2Deg)
				: LookRotation(direction, Vector3.up);
			if (options.isLocal)
			{
				transform.localRotation = rotation;
			}
			else
			{
				transform.rotation = rotation;
			}
		}

		/// <summary>The rotation whose forward axis points along the direction, with its up axis toward up.</summary>
		static Quaternion LookRotation(Vector3 forward, Vector3 up)
		{
			Vector3 f = forward.normalized;
			Vector3 r = Vector3.Cross(up, f).normalized;
			if (r.sqrMagnitude < 1E-10f)
			{
				r = Vector3.Cross(Vector3.forward, f).normalized;
				if (r.sqrMagnitude < 1E-10f)
				{
					r = Vector3.right;
				}
			}
			Vector3 u = Vector3.Cross(f, r);
			float trace = r.x + u.y + f.z;
			if (trace > 0f)
			{
				float s = (float)Math.Sqrt(trace + 1f) * 2f;
				return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, 0.25f * s);
			}
			if (r.x > u.y && r.x > f.z)
			{
				float s = (float)Math.Sqrt(1f + r.x - u.y - f.z) * 2f;
				return new Quaternion(0.25f * s, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
			}
			if (u.y > f.z)
			{
				float s = (float)Math.Sqrt(1f + u.y - r.x - f.z) * 2f;
				return new Quaternion((u.x + r.y) / s, 0.25f * s, (f.y + u.z) / s, (f.x - r.z) / s);
			}
			float s2 = (float)Math.Sqrt(1f + f.z - r.x - u.y) * 2f;
			return new Quaternion((f.x + r.z) / s2, (f.y + u.z) / s2, 0.25f * s2, (r.y - u.x) / s2);
		}
	}
}
