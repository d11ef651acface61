/*
 * Drives an energy bar HUD element by writing a fill value into the liquid image's material and by
 * controlling a rainbow through a legacy Animation component, a particle system and a backlight
 * sprite. PlayFilledAnim and StopFilledAnim start and stop the flashing clip together with the
 * particles. PlayRefreshAnim is a coroutine that chains the ChipBorn clip into an idle clip.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class EnergyBar : MonoBehaviour
{
    private readonly string _filledParamName = "_Progress";
    [SerializeField] private Image liquidImage;
    public RectTransform rainbow;
    public Animation rainbowAnimation;
    public SpriteRenderer rainbowBacklight;
    public Transform flyEnergyTarget;
    public ParticleSystem rainbowPS;

    public void SetFilled(float value)
    {
        // The value goes straight into the material's _Progress shader property, with no clamping
        // here.
        liquidImage.material.SetFloat(_filledParamName, value);
    }

    public Vector3 GetChipBornPos()
    {
        return rainbow.position;
    }

    public void PlayFilledAnim()
    {
        rainbowAnimation.Play("Flashing");
        rainbowPS.Play();
    }

    public void StopFilledAnim()
    {
        rainbowAnimation.Stop();
        rainbowPS.Stop();
    }

    public IEnumerator PlayRefreshAnim()
    {
        rainbowAnimation.Play("ChipBorn");

        // WaitWhile checks isPlaying every frame, so the idle clip starts only once ChipBorn has
        // ended or been stopped.
        WaitWhile wait = new WaitWhile(() => rainbowAnimation.isPlaying);
        yield return wait;

        rainbowAnimation.Play("RainbowOnBarIdle");
    }

    public void HideRainbow()
    {
        rainbow.gameObject.SetActive(false);
        rainbowBacklight.gameObject.SetActive(false);
    }

    public void ShowRainbow()
    {
        rainbow.gameObject.SetActive(true);
        rainbowBacklight.gameObject.SetActive(true);
    }
}
