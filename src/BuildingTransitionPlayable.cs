using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.Playables;

public class BuildingTransitionPlayable : BuildingTransitionAnimation
{
    public AnimationClip clip;
    private Animator animator;
    private PlayableGraph playableGraph;

    public override void PlayAnimation()
    {
        // The Animator is added on the first play and reused afterwards.
        if (this.animator == null)
            this.animator = this.gameObject.AddComponent<Animator>();
        this.animator.applyRootMotion = true;
        // Each call destroys the previous graph and builds a new one that plays the clip on this
        // Animator, with root motion applied to the transform.
        if (playableGraph.IsValid())
            playableGraph.Destroy();
        playableGraph = PlayableGraph.Create();
        PlayableOutputExtensions.SetSourcePlayable<AnimationPlayableOutput, AnimationClipPlayable>(AnimationPlayableOutput.Create(playableGraph, "Animation", this.animator), AnimationClipPlayable.Create(playableGraph, this.clip));
        playableGraph.Play();
    }
}
