// Stand-in for Unity's AnimationCurve and Keyframe: keys with tangents, evaluated by cubic Hermite interpolation.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Keyframe
	{
		[SerializeField]
		float m_Time;

		[SerializeField]
		float m_Value;

		[SerializeField]
		float m_InTangent;

		[SerializeField]
		float m_OutTangent;

		public Keyframe(float time, float value) : this(time, value, 0f, 0f)
		{
		}

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			m_Time = time;
			m_Value = value;
			m_InTangent = inTangent;
			m_OutTangent = outTangent;
		}

		public float time
		{
			get { return m_Time; }
			set { m_Time = value; }
		}

		public float value
		{
			get { return m_Value; }
			set { m_Value = value; }
		}

		public float inTangent
		{
			get { return m_InTangent; }
			set { m_InTangent = value; }
		}

		public float outTangent
		{
			get { return m_OutTangent; }
			set { m_OutTangent = value; }
		}
	}

	/// <summary>
	/// Outside the keys' time range the curve holds the first or last key's value (Unity's default
	/// Clamp wrap mode). Between two keys it is the cubic Hermite spline of their values and of the
	/// left key's out-tangent and the right key's in-tangent; an infinite tangent makes a step.
	/// An empty curve is 0.
	/// </summary>
	[Serializable]
	public class AnimationCurve
	{
		[SerializeField]
		Keyframe[] m_Curve;

		public AnimationCurve() : this(new Keyframe[0])
		{
		}

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		public Keyframe[] keys
		{
			get { return (Keyframe[])(m_Curve ?? new Keyframe[0]).Clone(); }
			set
			{
				m_Curve = (Keyframe[])(value ?? new Keyframe[0]).Clone();
				Array.Sort(m_Curve, (a, b) => a.time.CompareTo(b.time));
			}
		}

		public float Evaluate(float time)
		{
			Keyframe[] k = m_Curve;
			if (k == null || k.Length == 0)
			{
				return 0f;
			}
			if (time <= k[0].time || k.Length == 1)
			{
				return k[0].value;
			}
			if (time >= k[k.Length - 1].time)
			{
				return k[k.Length - 1].value;
			}
			int i = 0;
			while (time >= k[i + 1].time)
			{
				i++;
			}
			Keyframe a = k[i];
			Keyframe b = k[i + 1];
			float dt = b.time - a.time;
			if (dt <= 0f || float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent))
			{
				return a.value;
			}
			float s = (time - a.time) / dt;
			float s2 = s * s;
			float s3 = s2 * s;
			float h00 = 2f * s3 - 3f * s2 + 1f;
			float h10 = s3 - 2f * s2 + s;
			float h01 = -2f * s3 + 3f * s2;
			float h11 = s3 - s2;
			return h00 * a.value + h10 * dt * a.outTangent + h01 * b.value + h11 * dt * b.inTangent;
		}
	}
}
