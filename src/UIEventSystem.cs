/*
 * Keeps an ordered list of handlers and invokes a call on each handler of type T, in list order.
 * InsertHandler puts a handler first, so it receives calls before handlers added with AddHandler.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class UIEventSystem : MonoBehaviour 
{
    [SerializeField] private List<UIEventHandler> handlers = new List<UIEventHandler>();

    public void AddHandler(UIEventHandler handler) 
    {
        handlers.Add(handler);
    }

    public void InsertHandler(UIEventHandler handler) 
    {
        handlers.Insert(0, handler);
    }

    public void RemoveHandler(UIEventHandler handler)
    {
        handlers.Remove(handler);
    }

    public void Call<T>(UnityAction<T> call) where T : UIEventHandler
    {
        for(int i = 0; i < handlers.Count; i++)
        {
            if(handlers[i] is T)
            {
                EventHelper.SafeCall(call, handlers[i] as T);
            }
        }
    }

}
