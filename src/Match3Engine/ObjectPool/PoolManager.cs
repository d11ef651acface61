using System.Collections.Generic;
using Match3Engine.Memento;
using UnityEngine;

namespace Match3Engine.ObjectPool
{
    /// <summary>
    /// Keeps used effects for reuse, by prefab name. Pop takes a free one (or makes one from the
    /// prefab of that name) and plays it at the memento's place; it comes back by itself.
    /// </summary>
    public class PoolManager : MonoBehaviour
    {
        readonly Dictionary<string, Stack<AutoPushParticleEffect>> _free = new Dictionary<string, Stack<AutoPushParticleEffect>>();

        public AutoPushParticleEffect Pop(string key, IMemento memento)
        {
            Stack<AutoPushParticleEffect> free;
            AutoPushParticleEffect effect = null;
            if (_free.TryGetValue(key, out free))
            {
                while (0 < free.Count && !effect)
                {
                    effect = free.Pop();
                }
            }

            if (!effect)
            {
                GameObject item = ContentAssistant.main.GetItem(key);
                item.transform.SetParent(transform, true);
                effect = item.GetComponent<AutoPushParticleEffect>();
                if (!effect)
                {
                    effect = item.AddComponent<AutoPushParticleEffect>();
                }
            }

            effect.gameObject.SetActive(true);
            effect.Play(this, key, memento);
            return effect;
        }

        public void Push(string key, AutoPushParticleEffect effect)
        {
            Stack<AutoPushParticleEffect> free;
            if (!_free.TryGetValue(key, out free))
            {
                free = new Stack<AutoPushParticleEffect>();
                _free.Add(key, free);
            }
            effect.gameObject.SetActive(false);
            free.Push(effect);
        }
    }
}
