/*
 * Binds a UI slider to Unity's global time scale while enabled, and offers a reset that returns
 * both to normal speed.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeScaleController : MonoBehaviour
{
    public Slider timeScaleSlider;

    private void OnEnable()
    {
        timeScaleSlider.onValueChanged.AddListener(delegate { SetTimeScale(timeScaleSlider.value); });
    }

    private void OnDisable()
    {
        timeScaleSlider.onValueChanged.RemoveAllListeners();
    }

    public void SetTimeScale(float value)
    {
        Time.timeScale = value;
    }

    public void SetDefaultTimeScale()
    {
        // Both are set so the slider handle matches the restored speed.
        Time.timeScale = 1;
        timeScaleSlider.value = 1;
    }
}
