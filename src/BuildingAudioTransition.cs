/*
 * Transition effect that plays a sound: with clip type None, a named clip from a custom
 * scene-sound container, otherwise the default UI clip for the type. It does nothing when no
 * AudioManager exists.
 */
using UnityEngine;

public class BuildingAudioTransition : BuildingTransitionAnimation
{
    public AudioClipType clipType;
    public string customClipContainerName;
    public string customClipName;

    public override void PlayAnimation()
    {
        if (!MonoSingleton<AudioManager>.HasInstance)
            return;
        if (this.clipType == AudioClipType.None)
            MonoSingleton<AudioManager>.Instance.PlaySceneSound(customClipContainerName, customClipName);
        else
            MonoSingleton<AudioManager>.Instance.PlayDefaultUISound(this.clipType);
    }
}
