using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lays the children out in rows of at most maxInRow (all in one row when maxInRow is 0), each
/// row aligned by the child alignment, rows below each other, children keeping their own size.
/// </summary>
public class UIAdvancedLayoutGroup : LayoutGroup
{
    public float spacing;

    public int maxInRow;

    /// <summary>
    /// Lays the active children out now rather than at the next canvas update.
    /// </summary>
    public void CalculateLayout()
    {
        CalculateLayoutInputHorizontal();
        SetLayoutHorizontal();
        CalculateLayoutInputVertical();
        SetLayoutVertical();
    }

    /// <summary>
    /// Called after the children were replaced; lays them out now.
    /// </summary>
    public void RebuildLayout()
    {
        CalculateLayout();
    }

    public override void CalculateLayoutInputVertical()
    {
    }

    public override void SetLayoutHorizontal()
    {
        foreach (List<RectTransform> row in GetRows())
        {
            float width = spacing * (row.Count - 1);
            foreach (RectTransform child in row)
            {
                width += child.sizeDelta.x;
            }
            float pos = GetStartOffset(0, width);
            foreach (RectTransform child in row)
            {
                float size = child.sizeDelta.x;
                SetChildAlongAxis(child, 0, pos, size);
                pos += size + spacing;
            }
        }
    }

    public override void SetLayoutVertical()
    {
        List<List<RectTransform>> rows = GetRows();
        var heights = new List<float>();
        float total = spacing * (rows.Count - 1);
        foreach (List<RectTransform> row in rows)
        {
            float height = 0f;
            foreach (RectTransform child in row)
            {
                height = Mathf.Max(height, child.sizeDelta.y);
            }
            heights.Add(height);
            total += height;
        }

        float pos = GetStartOffset(1, total);
        for (int i = 0; i < rows.Count; i++)
        {
            foreach (RectTransform child in rows[i])
            {
                float size = child.sizeDelta.y;
                SetChildAlongAxis(child, 1, pos + (heights[i] - size) / 2f, size);
            }
            pos += heights[i] + spacing;
        }
    }

    private List<List<RectTransform>> GetRows()
    {
        var rows = new List<List<RectTransform>>();
        foreach (RectTransform child in rectChildren)
        {
            if (rows.Count == 0 || (maxInRow > 0 && rows[rows.Count - 1].Count >= maxInRow))
            {
                rows.Add(new List<RectTransform>());
            }
            rows[rows.Count - 1].Add(child);
        }
        return rows;
    }
}
