using System.Collections;
using Match3Engine.Memento;
using UnityEngine;

namespace Match3Engine.ObjectPool
{
    /// <summary>
    /// A pooled effect that plays its particles where it is put and goes back to its pool by
    /// itself when they are over.
    /// </summary>
    public class AutoPushParticleEffect : MonoBehaviour
    {
        public class Memento : IMemento
        {
            public Vector3 position;
            public Quaternion rotation;
        }

        const float DefaultDuration = 1f;

        PoolManager _pool;
        string _key;

        /// <summary>
        /// Puts the effect at the memento's place, plays it, and pushes it back to pool under key
        /// when done.
        /// </summary>
        public void Play(PoolManager pool, string key, IMemento memento)
        {
            _pool = pool;
            _key = key;

            Memento state = memento as Memento;
            if (state != null)
            {
                transform.position = state.position;
                transform.rotation = state.rotation;
            }

            float duration = 0f;
            foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>())
            {
                system.Play();
                duration = Mathf.Max(duration, system.main.duration);
            }
            StartCoroutine(PushRoutine(0f < duration ? duration : DefaultDuration));
        }

        IEnumerator PushRoutine(float duration)
        {
            yield return new WaitForSeconds(duration);
            _pool.Push(_key, this);
        }
    }
}
