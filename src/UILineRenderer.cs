using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Draws a polyline through points (local positions) as quads of width lineWidth.
/// PointsToDraw is the number of points the last mesh was built from.
/// </summary>
public class UILineRenderer : MaskableGraphic
{
    public List<Vector2> points = new List<Vector2>();

    public float lineWidth = 10f;

    public int PointsToDraw { get; private set; }

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();
        PointsToDraw = points.Count;
        for (int i = 1; i < points.Count; i++)
        {
            Vector2 from = points[i - 1];
            Vector2 to = points[i];
            Vector2 direction = to - from;
            if (direction == Vector2.zero)
            {
                continue;
            }
            Vector2 normal = new Vector2(-direction.y, direction.x).normalized * (lineWidth / 2f);
            int start = vh.currentVertCount;
            vh.AddVert(from - normal, color, Vector4.zero);
            vh.AddVert(from + normal, color, Vector4.zero);
            vh.AddVert(to + normal, color, Vector4.zero);
            vh.AddVert(to - normal, color, Vector4.zero);
            vh.AddTriangle(start, start + 1, start + 2);
            vh.AddTriangle(start + 2, start + 3, start);
        }
    }
}
