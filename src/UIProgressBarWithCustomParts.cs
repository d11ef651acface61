/*
 * A progress bar with marker objects cloned from a template at chosen values. Each marker is
 * anchored at its value's fraction of the bar's height. MinValue and MaxValue are plain stored
 * bounds, and CurrentValue reads the slider, returning 0 without one.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBarWithCustomParts : UIProgressBar
{
    [SerializeField]
    protected int m_MinValue;

    [SerializeField]
    protected int m_MaxValue;

    [SerializeField]
    protected RectTransform m_Root;

    [SerializeField]
    protected UIProgressBarPart m_Template;

    [SerializeField]
    protected List<UIProgressBarPart> m_Parts = new List<UIProgressBarPart>();

    public int MinValue
    {
        get => m_MinValue;
        set => m_MinValue = value;
    }

    public int CurrentValue
    {
        get => _slider ? (int) _slider.value : 0;
        set
        {
            if (value >= _slider.maxValue)
            {
                _slider.value = m_MaxValue;
            }
            else if (value <= _slider.minValue)
            {
                _slider.value = _slider.minValue;
            }
            else
            {
                _slider.value = value;
            }
        }
    }

    public int MaxValue
    {
        get => m_MaxValue;
        set => m_MaxValue = value;
    }

    public virtual void CreatePart(int index, int value)
    {
        // A value that already has a marker is ignored, so repeated calls with the same value
        // leave a single marker.
        int part_index = m_Parts.FindIndex(x => x.GetValue() == value);
        
        if (part_index != -1) return;
        
        var part = InstantiateExtension.InstantiateClone(this, m_Template, m_Root);

        part.SetValue(value);

        var rect_transform = (RectTransform) part.transform;
        // Both anchors sit at value / m_MaxValue of the height, so 250 of 1000 puts the marker at
        // 0.25. m_MaxValue has to be set and nonzero before this call.
        rect_transform.anchorMin = new Vector2(0, (float) value / (float) m_MaxValue);
        rect_transform.anchorMax = new Vector2(1, (float) value / (float) m_MaxValue);
        rect_transform.anchoredPosition = Vector2.zero;
        
        m_Parts.Add(part);
    }
}
