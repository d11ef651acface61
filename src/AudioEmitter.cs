/*
 * Plays a sound through the AudioManager when PlayUISound is called. With clip type None it plays
 * the named clip from a custom scene-sound container; otherwise it plays the default UI clip
 * mapped to that type.
 */
using UnityEngine;

public class AudioEmitter : MonoBehaviour
{
    public AudioClipType clipType;
    public string customClipContainerName;
    public string customClipName;

    public void PlayUISound()
    {
        if (!MonoSingleton<AudioManager>.HasInstance)
            return;
        if (this.clipType == AudioClipType.None)
            MonoSingleton<AudioManager>.Instance.PlaySceneSound(customClipContainerName, customClipName);
        else
            MonoSingleton<AudioManager>.Instance.PlayDefaultUISound(this.clipType);
    }
    
    
}
