using System;
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// Makes the objects of the match-3 board by prefab name: chips, blocks, abilities and
    /// effects. Prefabs are read from the Match3 folder of the resources once and kept.
    /// </summary>
    public class ContentAssistant : MonoBehaviour
    {
        public static ContentAssistant main;

        readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();

        void Awake()
        {
            main = this;
        }

        void OnDestroy()
        {
            if (main == this)
            {
                main = null;
            }
        }

        public GameObject GetItem(string name)
        {
            return GetItem(name, Vector3.zero);
        }

        public GameObject GetItem(string name, Vector3 position)
        {
            return GetItem(name, position, null);
        }

        public T GetItem<T>(string name) where T : Component
        {
            return GetItem<T>(name, Vector3.zero);
        }

        public T GetItem<T>(string name, Vector3 position) where T : Component
        {
            return GetItem(name, position).GetComponent<T>();
        }

        public T GetItem<T>(string name, Vector3 position, Action<GameObject> setup) where T : Component
        {
            return GetItem(name, position, setup).GetComponent<T>();
        }

        /// <summary>
        /// A new instance of the prefab at position. setup runs on the instance before any of its
        /// components wake up, the way values saved in a prefab are in place before Awake.
        /// </summary>
        public GameObject GetItem(string name, Vector3 position, Action<GameObject> setup)
        {
            GameObject prefab = GetPrefab(name);
            bool active = prefab.activeSelf;
            if (setup != null)
            {
                prefab.SetActive(false);
            }

            GameObject item = Instantiate(prefab, position, Quaternion.identity, transform);
            item.name = name;

            if (setup != null)
            {
                prefab.SetActive(active);
                setup(item);
                item.SetActive(active);
            }
            return item;
        }

        GameObject GetPrefab(string name)
        {
            GameObject prefab;
            if (!_prefabs.TryGetValue(name, out prefab) || !prefab)
            {
                prefab = Resources.Load<GameObject>("Match3/" + name);
                _prefabs[name] = prefab;
            }
            return prefab;
        }
    }
}
