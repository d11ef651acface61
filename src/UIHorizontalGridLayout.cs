/*
 * Layout group that arranges its children in a grid and can bend them along a circular arc. Unity
 * calls SetLayoutHorizontal before SetLayoutVertical. The horizontal pass here only anchors each
 * child at the top-left and sizes it to cellSize; the vertical pass computes every position on
 * both axes. A group gap can be added every constraintCount cells. A non-zero curveScale lifts
 * each cell by its arc height and can tilt it to follow the arc.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("Layout/Horizontal Grid Layout Group", 153)]
public class UIHorizontalGridLayout : LayoutGroup
{
    public enum Axis
    {
        Horizontal = 0,
        Vertical = 1
    }

    public enum Corner
    {
        UpperLeft = 0,
        UpperRight = 1,
        LowerLeft = 2,
        LowerRight = 3
    }

    public enum Constraint
    {
        Flexible = 0,
        FixedColumnCount = 1,
        FixedRowCount = 2
    }

    [SerializeField] protected Corner m_StartCorner;

    protected Axis m_StartAxis;

    [SerializeField] protected float m_GroupsSpace;
    [SerializeField] protected float m_CurveScale;

    [SerializeField] protected Vector2 m_CellSize = new Vector2(100, 100);

    [SerializeField] protected Vector2 m_Spacing = Vector2.zero;

    protected Constraint m_Constraint = Constraint.FixedRowCount;

    [SerializeField] protected int m_ConstraintCount = 3;

    [SerializeField] protected bool m_CurveRotation = true;

    protected UIHorizontalGridLayout()
    {
    }

    public Corner startCorner
    {
        get { return m_StartCorner; }

        set { SetProperty(ref m_StartCorner, value); }
    }

    public Vector2 cellSize
    {
        get { return m_CellSize; }

        set { SetProperty(ref m_CellSize, value); }
    }

    public Vector2 spacing
    {
        get { return m_Spacing; }

        set { SetProperty(ref m_Spacing, value); }
    }

    public int constraintCount
    {
        get { return m_ConstraintCount; }

        // Setters clamp constraintCount to at least 1 and groupsSpace to at least 0, and
        // SetProperty marks the layout dirty when the value changes.
        set { SetProperty(ref m_ConstraintCount, Mathf.Max(1, value)); }
    }

    public float groupsSpace
    {
        get { return m_GroupsSpace; }

        set { SetProperty(ref m_GroupsSpace, Mathf.Max(0, value)); }
    }

    public float curveScale
    {
        get { return m_CurveScale; }

        set { SetProperty(ref m_CurveScale, value); }
    }

    public bool curveRotation
    {
        get { return m_CurveRotation; }

        set { SetProperty(ref m_CurveRotation, value); }
    }

    public override void CalculateLayoutInputHorizontal()
    {
        base.CalculateLayoutInputHorizontal();

        // Preferred width covers padding plus one cell whatever the child count; the spacing added
        // and subtracted cancels out.
        float minMaxPreferredWidth = padding.horizontal + (cellSize.x + spacing.x) - spacing.x;
        SetLayoutInputForAxis(
            minMaxPreferredWidth,
            minMaxPreferredWidth,
            -1, (int)Axis.Horizontal);
    }

    public override void CalculateLayoutInputVertical()
    {
        // Height likewise reports a single row.
        int cellCountY = 1;

        float minMaxPreferredHeight = padding.vertical + (cellSize.y + spacing.y) * cellCountY - spacing.y;
        
        SetLayoutInputForAxis(
            minMaxPreferredHeight,
            minMaxPreferredHeight,
            -1,
            (int)Axis.Vertical);
    }

    public override void SetLayoutHorizontal()
    {
        SetCellsAlongAxis(0);
    }

    public override void SetLayoutVertical()
    {
        SetCellsAlongAxis(1);
    }

    private void SetCellsAlongAxis(int axis)
    {
        int cellCount = rectChildren.Count;

        // Horizontal pass: registers anchors, anchored position and size as driven by this group,
        // then anchors each child at the top-left and sizes it. Positions are left to the vertical
        // pass.
        if (axis == 0)
        {
            for (int i = 0; i < cellCount; i++)
            {
                RectTransform child = rectChildren[i];
                
                m_Tracker.Add(this, child,
                                    DrivenTransformProperties.Anchors |
                                    DrivenTransformProperties.AnchoredPosition |
                                    DrivenTransformProperties.SizeDelta);
                
                child.anchorMin = Vector2.up;
                child.anchorMax = Vector2.up;
                child.sizeDelta = cellSize;
            }
            
            return;
        }

        int cellsPerXPerY = 1, cellsPerY = 1;

        // Both the row count and the group size come from constraintCount.
        cellsPerY = cellsPerXPerY = constraintCount;
        // Column count. The small subtraction keeps exact multiples from rounding up: 7 cells with
        // constraintCount 3 give 3 columns, and 6 give 2.
        int cellsPerX = Mathf.CeilToInt(cellCount / (float)cellsPerXPerY - 0.001f);
        // UpperRight and LowerRight mirror x; LowerLeft and LowerRight mirror y.
        int startCornerX = (int)startCorner % 2;
        int startCornerY = (int)startCorner / 2;

        if (true)
        {
            int cellsPerMainAxis, actualCellCountX, actualCellCountY;
            cellsPerMainAxis = cellsPerX;
            // Counts used for the block size, clamped to the real cell count. 7 cells with
            // constraintCount 3 give 3 by 3; 2 cells give 1 column and 2 rows.
            actualCellCountX = Mathf.Clamp(cellsPerX, 1, cellCount);
            actualCellCountY = Mathf.Clamp(cellsPerY, 1, Mathf.CeilToInt(cellCount / (float)cellsPerMainAxis));

            Vector2 requiredSpace = new Vector2(
                    actualCellCountX * cellSize.x + (actualCellCountX - 1) * spacing.x,
                    actualCellCountY * cellSize.y + (actualCellCountY - 1) * spacing.y
            );
            // GetStartOffset aligns the whole block inside the padding according to
            // childAlignment.
            Vector2 startOffset = new Vector2(
                    GetStartOffset(0, requiredSpace.x),
                    GetStartOffset(1, requiredSpace.y)
            );

            for (int i = 0; i < cellCount; i++)
            {
                int positionX;
                int positionY;
                // With 3 columns, child 4 lands in column 1, row 1.
                positionX = i % cellsPerMainAxis;
                positionY = i / cellsPerMainAxis;

                if (startCornerX == 1)
                    positionX = actualCellCountX - 1 - positionX;
                if (startCornerY == 1)
                    positionY = actualCellCountY - 1 - positionY;

                // A gap of groupsSpace is added per full group of constraintCount children by
                // index. With constraintCount 3, children 3 to 5 shift by one gap and children 6
                // to 8 by two.
                if (m_GroupsSpace > 0)
                {
                    SetChildAlongAxis(rectChildren[i], 0,
                            startOffset.x + (cellSize[0] + spacing[0]) * positionX + Mathf.Floor(i / (float)m_ConstraintCount) * m_GroupsSpace,
                            cellSize[0]);
                }
                else
                {
                    SetChildAlongAxis(rectChildren[i], 0,
                            startOffset.x + (cellSize[0] + spacing[0]) * positionX,
                            cellSize[0]);
                }
                
                // A zero curveScale keeps the plain grid and leaves rotation untouched.
                if (!Mathf.Approximately(curveScale, 0f))
                {
                    // Arc height: curveScale minus the circle's half-chord at the child's local x,
                    // which was just set above. With curveScale 100 and x 60 this is 100 - 80 =
                    // 20. Abs keeps the root real when x exceeds curveScale.
                    float localWidth = curveScale - Mathf.Sqrt(Mathf.Abs(curveScale * curveScale - Mathf.Pow(rectChildren[i].localPosition.x, 2)));
                    
                    // The vertical position adds the arc height plus spacing.y times (cellCount -
                    // 1) to the row position.
                    SetChildAlongAxis(rectChildren[i], 1,
                            startOffset.y + (cellSize[1] + spacing[1]) * positionY + localWidth + spacing.y * (cellCount - 1), cellSize[1]);
                    
                    if (curveRotation)
                    {
                        // The tilt follows the arc. With x 60 and curveScale 100, acos(0.6) is
                        // about 53.13 degrees, giving about -36.87; x 0 gives 0.
                        rectChildren[i].localEulerAngles =
                                new Vector3(0, 0, Mathf.Acos(rectChildren[i].localPosition.x / curveScale) * Mathf.Rad2Deg - 90);
                    }
                }
                else
                {
                    SetChildAlongAxis(rectChildren[i], 1,
                            startOffset.y + (cellSize[1] + spacing[1]) * positionY, cellSize[1]);
                }
            }
        }
    }
}
