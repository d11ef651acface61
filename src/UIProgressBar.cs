/*
 * Slider-backed progress display that clamps values into range and can tween from the previous
 * value to the new one.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIProgressBar : UIProgress
{
    [SerializeField]
    protected Slider _slider;

    private void Awake()
    {
        if (!_slider) _slider = this.GetComponent<Slider>();
    }

    public override void SetData(int maxValue, int needValue, int oldValue, bool needAnimation, bool isFull = false)
    {
        // Repeats Awake's lookup, because SetData can run on an object whose Awake has not run
        // yet.
        if (!_slider) _slider = this.GetComponent<Slider>();
        _slider.maxValue = maxValue;

        // Both values are clamped to 0..maxValue; with max 10, an old value of 12 becomes 10 and a
        // need value of -3 becomes 0.
        oldValue = Mathf.Clamp(oldValue, 0, maxValue);
        needValue = Mathf.Clamp(needValue, 0, maxValue);

        if (needAnimation)
        {
            // Jumps to the old value first, so the 0.6-second tween always starts from it.
            _slider.value = oldValue;
            _slider.DOValue(needValue, 0.6f);
        }
        else
        {
            _slider.value = needValue;
        }
    }
}
