/*
 * Extends UIStateElement with a number label whose color is taken from textColors by state index
 * before the displayed state object is switched.
 */
using UnityEngine;
using TMPro;

public class UIEventStateElement : UIStateElement
{
    [Header("Event")]
    public TMP_Text numberText;
    public Color[] textColors;
    public virtual void SetState(int state, int number)
    {
        if (numberText)
        {
            numberText.text = number.ToString();
            // States beyond the colors array keep the label's current color.
            if (textColors != null && state < textColors.Length)
            {
                numberText.color = textColors[state];
            }
        }
        SetState(state);
    }

    public override void SetState(int state)
    {
        base.SetState(state);
    }
}
