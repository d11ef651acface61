/*
 * On each entry into the animator state, passes the one configured clip name with its container
 * and timeDelay to the AudioManager singleton's scene sound call.
 */
using UnityEngine;

public class AnimationSoundBehaviour : StateMachineBehaviour
{
    public string audioContainerName;
    public string audioClipName;
    public float timeDelay;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        if(string.IsNullOrEmpty(audioClipName))
            return;

        InvokeHelper.Invoke(MonoSingleton<AudioManager>.Instance.PlaySceneSound, audioContainerName, audioClipName, timeDelay);
    }
}
