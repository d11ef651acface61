/*
 * Plays a scene sound from one string argument: the part before the first space, comma, slash or
 * backslash names the container, and the next part names the clip, so at least one separator is
 * required.
 */
using UnityEngine;

public class AnimationAudioEmitter : MonoBehaviour
{
    public void AnimationSound(string containerAndClip)
    {
        if (!MonoSingleton<AudioManager>.HasInstance)
            return;
        var clipData = containerAndClip.Split(' ', ',', '\\', '/');
        MonoSingleton<AudioManager>.Instance.PlaySceneSound(clipData[0], clipData[1]);
    }
}
