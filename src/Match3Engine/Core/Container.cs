/*
 * Holds at most one MonoBehaviour. Insert reparents the content under the container, keeping its
 * world transform, and then snaps it to the container's origin. Extract unparents it to the scene
 * root. Each operation calls the virtual handler first and the public event second, so subclasses
 * adjust the content before subscribers see it. Emptiness is tested with Unity's overloaded null
 * check, so destroyed content counts as empty.
 */
using System;
using UnityEngine;

namespace Match3Engine.Core
{
    public class Container<T> : MonoBehaviour, IContainer<T> where T : MonoBehaviour
    {
        public event Action<T> OnInsertEvent;
        public event Action<T> OnExtractEvent;

        public T Content
        {
            get;
            private set;
        }

        public void Insert(T content)
        {
            // Null content is rejected with an explicit NullReferenceException rather than being
            // stored.
            if (content == null)
            {
                throw new System.NullReferenceException();
            }

            if (Content == null)
            {
                Content = content;
                Content.transform.SetParent(transform, true);
                Content.transform.localPosition = Vector3.zero;
                OnInsertHandler(Content);
                SafeCall(OnInsertEvent, Content);
            }
            else
            {
                // Inserting into an occupied container throws instead of replacing the content.
                // Callers must Extract first.
                throw new System.Exception("Container is full.");
            }
        }
        
        public T Extract()
        {
            var content = Content;

            // Content is cleared before any callback runs. On an empty container the method
            // returns null and fires nothing.
            Content = null;
            if (content != null)
            {
                content.transform.SetParent(null, true);
                OnExtractHandler(content);
                SafeCall(OnExtractEvent, content);
            }

            return content;
        }
        
        protected virtual void OnInsertHandler(T content)
        {
        }
        
        protected virtual void OnExtractHandler(T content)
        {
        }

        /// <summary>
        /// Only the reference is dropped. The content is neither extracted nor notified.
        /// </summary>
        private void OnDestroy()
        {
            Content = null;
        }

        private void SafeCall(Action<T> action, T arg)
        {
            if (action != null)
            {
                action(arg);
            }
        }
    }
}
