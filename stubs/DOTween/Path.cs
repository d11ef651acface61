// Stand-in for DOTween (DG.Tweening.Plugins.Core.PathCore): Path, a linear or Catmull-Rom path travelled at constant speed.
using System;
using UnityEngine;

namespace DG.Tweening.Plugins.Core.PathCore
{
	/// <summary>
	/// The path of a DOPath tween. It starts at the target's position when the tween starts and goes
	/// through each waypoint in turn. Catmull-Rom segments use the neighbouring points as control
	/// points, with a mirrored point beyond each end. Each segment is sampled resolution times to
	/// measure its length, so that the tween's progress maps to distance along the path.
	/// </summary>
	public class Path
	{
		readonly PathType m_Type;

		readonly Vector3[] m_Waypoints;

		readonly int m_Resolution;

		Vector3[] m_Points;

		/// <summary>Curve parameters of the samples (segment index plus the fraction within it).</summary>
		float[] m_SampleParams;

		/// <summary>Path length from the start to each sample.</summary>
		float[] m_SampleLengths;

		internal Path(PathType type, Vector3[] waypoints, int resolution)
		{
			m_Type = type;
			m_Waypoints = waypoints != null ? (Vector3[])waypoints.Clone() : new Vector3[0];
			m_Resolution = type == PathType.Linear ? 1 : Math.Max(1, resolution);
		}

		/// <summary>Fixes the path's first point (the target's position when the tween starts) and measures it.</summary>
		internal void Build(Vector3 start)
		{
			m_Points = new Vector3[m_Waypoints.Length + 1];
			m_Points[0] = start;
			Array.Copy(m_Waypoints, 0, m_Points, 1, m_Waypoints.Length);
			int segments = m_Points.Length - 1;
			int samples = segments * m_Resolution + 1;
			m_SampleParams = new float[samples];
			m_SampleLengths = new float[samples];
			Vector3 previous = start;
			for (int i = 1; i < samples; i++)
			{
				float param = (float)i / m_Resolution;
				Vector3 point = PointAt(param);
				m_SampleParams[i] = param;
				m_SampleLengths[i] = m_SampleLengths[i - 1] + Vector3.Distance(previous, point);
				previous = point;
			}
		}

		/// <summary>The point at the given share (0 to 1) of the path's length.</summary>
		internal Vector3 GetPoint(float perc)
		{
			int last = m_SampleLengths.Length - 1;
			if (last == 0)
			{
				return m_Points[0];
			}
			float total = m_SampleLengths[last];
			if (perc <= 0f || total <= 0f)
			{
				return perc <= 0f ? m_Points[0] : m_Points[m_Points.Length - 1];
			}
			if (perc >= 1f)
			{
				return m_Points[m_Points.Length - 1];
			}
			float length = perc * total;
			int lo = 0;
			int hi = last;
			while (hi - lo > 1)
			{
				int mid = (lo + hi) / 2;
				if (m_SampleLengths[mid] < length)
				{
					lo = mid;
				}
				else
				{
					hi = mid;
				}
			}
			float span = m_SampleLengths[hi] - m_SampleLengths[lo];
			float f = span > 0f ? (length - m_SampleLengths[lo]) / span : 1f;
			return PointAt(m_SampleParams[lo] + (m_SampleParams[hi] - m_SampleParams[lo]) * f);
		}

		Vector3 PointAt(float param)
		{
			int segments = m_Points.Length - 1;
			int s = Math.Min((int)Math.Floor(param), segments - 1);
			float u = param - s;
			Vector3 p1 = m_Points[s];
			Vector3 p2 = m_Points[s + 1];
			if (m_Type == PathType.Linear)
			{
				return Vector3.LerpUnclamped(p1, p2, u);
			}
			Vector3 p0 = s > 0 ? m_Points[s - 1] : p1 + (p1 - p2);
			Vector3 p3 = s + 2 < m_Points.Length ? m_Points[s + 2] : p2 + (p2 - p1);
			float u2 = u * u;
			float u3 = u2 * u;
			return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (3f * p1 - p0 - 3f * p2 + p3) * u3);
		}
	}
}
