/*
 * Stores a RectTransform's anchors, pivot, position, size and scale as serializable values, and
 * CopyRectTranformFromData writes all six onto a live RectTransform.
 */
using System;
using UnityEngine;

namespace Presets
{
    /// <summary>
    /// The placement of a RectTransform inside its parent.
    /// </summary>
    [Serializable]
    public class RectTransformData
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta = new Vector2(100f, 100f);
        public Vector3 localScale = Vector3.one;

        public static void CopyRectTranformFromData(RectTransform rect, RectTransformData data)
        {
            rect.anchorMin = data.anchorMin;
            rect.anchorMax = data.anchorMax;
            rect.pivot = data.pivot;
            // anchoredPosition and sizeDelta are measured against the anchors and pivot, which are
            // written first.
            rect.anchoredPosition = data.anchoredPosition;
            rect.sizeDelta = data.sizeDelta;
            rect.localScale = data.localScale;
        }
    }
}
