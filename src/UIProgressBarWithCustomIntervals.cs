/*
 * Moves a marker along a bar whose checkpoints sit at custom level thresholds. Init stores the
 * thresholds and takes the marker's current position as the zero point. SetData places the marker
 * by linear interpolation between the checkpoints around the value, on one axis only. The base
 * five-argument SetData override does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBarWithCustomIntervals : UIProgress
{
    [SerializeField] protected RectTransform target;
    
    /// <summary>
    /// Thresholds in ascending order, each matched to the entry of checkPoints at the same index.
    /// </summary>
    [SerializeField] protected int[] values;

    protected Vector3 startTargetPosition;
    
    [SerializeField] protected List<RectTransform> checkPoints = new List<RectTransform>();
    
    [SerializeField] protected UIHorizontalGridLayout.Axis axis = UIHorizontalGridLayout.Axis.Vertical;

    public Vector3 TargetPosition => target.position;

    public void Init(int[] values)
    {
        this.values = values;
        startTargetPosition = target.position;
    }
    
    public void SetData(int value)
    {
        // With fewer than two thresholds the loop never runs and the marker stays where it is.
        for (int i = 0; i < values.Length - 1; i++)
        {
            int v1 = values[i];
            int v2 = values[i + 1];

            Vector3 startPosition = checkPoints[i].transform.position;
            Vector3 targetPosition = checkPoints[i + 1].transform.position;

            // Values in (v1, v2] interpolate between checkpoints i and i+1. With thresholds 5, 10,
            // 20 and value 7, p is 0.4.
            if (value <= v2 && value > v1)
            {
                float p = ((float) (value - v1)) / (v2 - v1);
                // Only the chosen axis changes; the two-argument Vector3 sets z to 0.
                target.position = axis == UIHorizontalGridLayout.Axis.Horizontal
                        ? new Vector3((targetPosition.x - startPosition.x) * p + startPosition.x, target.position.y)
                        : new Vector3(target.position.x, (targetPosition.y - startPosition.y) * p + startPosition.y);
                return;
            }

            // For ascending thresholds this is reached at i = 0, moving from the start position
            // toward the first checkpoint: value 3 with a first threshold of 5 gives p 0.6. Values
            // above the last threshold match nothing and leave the marker in place.
            if (value <= v1)
            {
                float p = ((float) value) / (v1);
                target.position = axis == UIHorizontalGridLayout.Axis.Horizontal
                        ? new Vector3((startPosition.x - startTargetPosition.x) * p + startTargetPosition.x, target.position.y)
                        : new Vector3(target.position.x, (startPosition.y - startTargetPosition.y) * p + startTargetPosition.y);
                return;
            }
        }
    }
    
    public override void SetData(int maxValue, int needValue, int oldValue, bool needAnimation, bool isFull = false)
    {
        
    }
}
