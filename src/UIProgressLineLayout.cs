/*
 * Spreads the transforms given to Childrens evenly along lineRenderer's polyline: Place sums the
 * segment lengths and gives each child a share, PointAt walks the segments to that local point,
 * and the renderer's transform turns it into a world position.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places elements at even distances along the line of lineRenderer, the first at its start and
/// the last at its end.
/// </summary>
public class UIProgressLineLayout : MonoBehaviour
{
    public UILineRenderer lineRenderer;

    private List<Transform> m_Childrens = new List<Transform>();

    public List<Transform> Childrens
    {
        get { return m_Childrens; }
        set
        {
            m_Childrens = value;
            Place();
        }
    }

    private void Place()
    {
        List<Vector2> points = lineRenderer.points;
        if (points.Count == 0 || m_Childrens.Count == 0)
        {
            return;
        }

        float length = 0f;
        for (int i = 1; i < points.Count; i++)
        {
            length += Vector2.Distance(points[i - 1], points[i]);
        }

        for (int i = 0; i < m_Childrens.Count; i++)
        {
            // With three children and a length of 10, the distances are 0, 5 and 10; a single
            // child sits at the start.
            float distance = m_Childrens.Count > 1 ? length * i / (m_Childrens.Count - 1) : 0f;
            m_Childrens[i].position = lineRenderer.transform.TransformPoint(PointAt(points, distance));
        }
    }

    private static Vector2 PointAt(List<Vector2> points, float distance)
    {
        for (int i = 1; i < points.Count; i++)
        {
            float segment = Vector2.Distance(points[i - 1], points[i]);
            // Zero-length segments are skipped, so the division never uses a zero segment.
            if (distance <= segment && segment > 0f)
            {
                return Vector2.Lerp(points[i - 1], points[i], distance / segment);
            }
            distance -= segment;
        }
        // A distance left over past the final segment lands on the last point.
        return points[points.Count - 1];
    }
}
