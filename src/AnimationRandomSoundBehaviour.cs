/*
 * On each entry into the animator state, picks one name from audioClips and passes it with the
 * container name and timeDelay to the AudioManager singleton's scene sound call.
 */
using UnityEngine;

public class AnimationRandomSoundBehaviour : StateMachineBehaviour
{
    public string audioContainerName;
    public string[] audioClips;
    public float timeDelay;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        if(audioClips.Length < 1)
            return;

        // With int bounds, Random.Range excludes the upper bound, so the index stays within 0 to
        // Length - 1.
        var audioClipName = audioClips[Random.Range(0, audioClips.Length)];

        if(string.IsNullOrEmpty(audioClipName))
            return;

        InvokeHelper.Invoke(MonoSingleton<AudioManager>.Instance.PlaySceneSound, audioContainerName, audioClipName, timeDelay);
    }
}
