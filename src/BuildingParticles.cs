/*
 * Restarts each assigned particle system every time the object is enabled; unassigned or destroyed
 * entries fail Unity's object check and are skipped.
 */
using UnityEngine;

public class BuildingParticles : MonoBehaviour
{
    public ParticleSystem[] particles;

    public void OnEnable()
    {
        for (int index = 0; index < this.particles.Length; ++index)
        {
            ParticleSystem particle = this.particles[index];
            if ((bool) (Object) particle)
                particle.Play();
        }
    }
}
