using System;
using System.Collections.Generic;
using UnityEngine;

namespace SavingSystem
{
    /// <summary>
    /// Saves lists of a base type whose items are of derived types. JsonUtility writes a field by
    /// its declared type only, so each item is stored as its type name plus its own JSON.
    /// </summary>
    public static class SerializationHelper
    {
        [Serializable]
        public class JSONSerializedElement
        {
            public string typeName;
            public string data;
        }

        /// <summary>
        /// Refills target from source; the target list is reused, not replaced.
        /// </summary>
        public static void SerializeNoAlloc<T>(List<T> source, ref List<JSONSerializedElement> target)
        {
            if (target == null)
            {
                target = new List<JSONSerializedElement>();
            }
            target.Clear();
            if (source == null)
            {
                return;
            }
            foreach (T item in source)
            {
                if (item == null)
                {
                    continue;
                }
                target.Add(new JSONSerializedElement
                {
                    typeName = item.GetType().FullName,
                    data = JsonUtility.ToJson(item)
                });
            }
        }

        /// <summary>
        /// Refills target from the stored elements. An element whose type no longer exists or is not
        /// a T is skipped.
        /// </summary>
        public static void DeserializeNoAlloc<T>(List<JSONSerializedElement> source, ref List<T> target)
        {
            if (target == null)
            {
                target = new List<T>();
            }
            target.Clear();
            if (source == null)
            {
                return;
            }
            foreach (JSONSerializedElement element in source)
            {
                Type type = string.IsNullOrEmpty(element.typeName) ? null : Type.GetType(element.typeName);
                if (type == null || !typeof(T).IsAssignableFrom(type))
                {
                    Debug.LogWarningFormat("Skipped saved element of unknown type {0}", element.typeName);
                    continue;
                }
                target.Add((T)JsonUtility.FromJson(element.data, type));
            }
        }
    }
}
