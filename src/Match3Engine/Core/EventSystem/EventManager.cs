/*
 * Keeps one process-wide list of event handlers and dispatches calls to those that implement a
 * requested interface. A sender passes a lambda to Notify, NotifyFirst or NotifyLast. The manager
 * type-tests each registered handler against T and invokes the lambda on matches, in registration
 * order for Notify. The list is created lazily together with the single instance on first use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine.Core.EventSystem
{
    public class EventManager
    {
        private static EventManager _instance;

        /// <summary>
        /// Registration order is kept, and it decides which handlers NotifyFirst and NotifyLast
        /// reach.
        /// </summary>
        private List<IEventHandler> _handleList;

        private EventManager()
        {
            _handleList = new List<IEventHandler>();
        }

        private static EventManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new EventManager();
                }

                return _instance;
            }
        }


        public static void AddHandler(IEventHandler handler)
        {
            Instance.Add(handler);
        }

        public static void AddHandlers<T>(IEnumerable<T> handlers) where T : IEventHandler
        {
            Instance.Add(handlers);
        }

        public static void RemoveHandler(IEventHandler handler)
        {
            Instance.Remove(handler);
        }

        public static void RemoveHandlers<T>(IEnumerable<T> handlers) where T : IEventHandler
        {
            Instance.Remove(handlers);
        }

        public static void Notify<T>(Action<T> handleAction) where T: IEventHandler
        {
            Instance.HandleListeners(handleAction);
        }
        public static void NotifyFirst<T>(Action<T> handleAction) where T : IEventHandler
        {
            Instance.HandleFirstListener(handleAction);
        }
        public static void NotifyLast<T>(Action<T> handleAction) where T : IEventHandler
        {
            Instance.HandleLastListener(handleAction);
        }


        private void Add(IEventHandler listener)
        {
            // Registering the same handler twice throws instead of being ignored; in AddHandlers,
            // the handlers before the duplicate stay registered.
            if (!_handleList.Contains(listener))
            {
                _handleList.Add(listener);
            }
            else
            {
                throw new Exception(string.Format("Handler {0} already exist!", listener.GetType()));
            }
        }

        private void Add<T>(IEnumerable<T> listeners) where T : IEventHandler
        {
            foreach (T listener in listeners)
            {
                Add(listener);
            }
        }

        private void Remove(IEventHandler listener)
        {
            // Removing a handler that was never added does nothing.
            _handleList.Remove(listener);
        }

        private void Remove<T>(IEnumerable<T> listeners) where T : IEventHandler
        {
            foreach (T listener in listeners)
            {
                Remove(listener);
            }
        }


        private void HandleListeners<T>(Action<T> method) where T: IEventHandler
        {
            Type type = typeof(T);

            for (int i = 0; i < _handleList.Count; i++)
            {
                // One object may implement several handler interfaces, so it can receive several
                // kinds of notification.
                if (_handleList[i] is T)
                {
                    method((T) _handleList[i]);
                }
            }
        }
        private void HandleFirstListener<T>(Action<T> method) where T : IEventHandler
        {
            Type type = typeof(T);

            for (int i = 0; i < _handleList.Count; i++)
            {
                if (_handleList[i] is T)
                {
                    method((T)_handleList[i]);
                    // Stops after the earliest-registered handler of type T; if none matches,
                    // nothing is called.
                    break;
                }
            }
        }
        private void HandleLastListener<T>(Action<T> method) where T : IEventHandler
        {
            Type type = typeof(T);

            // Walks backwards so that the most recently registered match is the one called.
            for (int i = _handleList.Count-1; i >=0; i--)
            {
                if (_handleList[i] is T)
                {
                    method((T)_handleList[i]);
                    break;
                }
            }
        }
    }
}
