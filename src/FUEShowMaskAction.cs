using System;
using UnityEngine;

/// <summary>
/// A zoo tutorial step's highlight: the mask's clear window of data.size is placed at root, with
/// data.pivot telling which point of the window root marks.
/// </summary>
public class FUEShowMaskAction : MonoBehaviour
{
    [Serializable]
    public class MaskData
    {
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 size;
        public float opacity = 0.7f;
    }

    public RectTransform root;
    public MaskData data = new MaskData();
    public UIFUEMaskController maskController;

    public void ShowMask()
    {
        // The clear window is centred, so root is moved from the pivot to the window's centre.
        Vector2 toCentre = Vector2.Scale(new Vector2(0.5f, 0.5f) - data.pivot, data.size);
        maskController.ShowMask(root.position + (Vector3)toCentre, data.size, data.opacity);
    }
}
