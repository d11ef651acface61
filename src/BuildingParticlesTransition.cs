/*
 * Transition effect that activates its own GameObject and plays the target particle system;
 * nothing here deactivates it again.
 */
using UnityEngine;

public class BuildingParticlesTransition : BuildingTransitionAnimation
{
    public ParticleSystem targetParticleSystem;

    public override void PlayAnimation()
    {
        this.gameObject.SetActive(true);
        this.targetParticleSystem.Play();
    }
}
