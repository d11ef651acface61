/*
 * Mesh effect that sets its Image to sliced with no centre, then moves selected vertices so the
 * frame's corners match four points you set. ModifyMesh first turns the corners into an
 * axis-aligned box and then writes each box corner into the three vertices listed in quadIdx.
 * UpdateImage marks the vertices dirty so the mesh is rebuilt with the new corners.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class UIFueMesh : BaseMeshEffect
{
    /// <summary>
    /// 四个顶点
    /// </summary>
    public Vector3[] corners = new Vector3[4];

    /// <summary>
    /// 四角对应绘制顶点索引，三个绘制顶点表示一个三角形
    /// </summary>
    private static int[,] quadIdx = new int[4, 3] {
        { 2, 7, 13 }, { 6, 11, 16 }, { 19, 25, 28 }, { 14, 21, 24 },
    };

    public override void ModifyMesh(VertexHelper vh)
    {
        // Example: corners (3,1), (0,4), (1,0) and (2,2) give min (0,0) and max (3,4), so the box
        // becomes (0,0), (0,4), (3,4) and (3,0).
        Vector3 min = corners[0];
        Vector3 max = corners[0];
        for (int i = 0; i < corners.Length; i++)
        {
            min = Vector3.Min(min, corners[i]);
            max = Vector3.Max(max, corners[i]);
        }

        corners[0] = min;
        // The two-argument Vector3 constructor sets z to 0 for these corners. corners is
        // overwritten in place, so later rebuilds start from the box.
        corners[1] = new Vector3(min.x, max.y);
        corners[2] = max;
        corners[3] = new Vector3(max.x, min.y);

        // PopulateUIVertex followed by SetUIVertex keeps each vertex's colour and UVs and changes
        // only its position.
        UIVertex tt = new UIVertex();
        for (int cornerIdx = 0; cornerIdx < 4; cornerIdx++)
        {
            for (int part = 0; part < 3; part++)
            {
                vh.PopulateUIVertex(ref tt, quadIdx[cornerIdx, part]);
                tt.position = corners[cornerIdx];
                vh.SetUIVertex(tt, quadIdx[cornerIdx, part]);
            }
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        Image image = graphic as Image;
        if (image)
        {
            // A sliced image with no centre produces the mesh whose vertices ModifyMesh edits
            // through the fixed indices in quadIdx.
            image.type = Image.Type.Sliced;
            image.fillCenter = false;
        }
    }

    public void UpdateImage()
    {
        graphic.SetVerticesDirty();
    }
}
