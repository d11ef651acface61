using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A list view: one clone of elementTemplate per data item, keyed by GetKey. Clones are placed
/// beside the template, after the elements already there.
/// </summary>
public abstract class UIContainer<T, TOrigin, TKey> : MonoBehaviour where T : UIObject<TOrigin>
{
    public T elementTemplate;

    private readonly Dictionary<TKey, T> m_Elements = new Dictionary<TKey, T>();

    protected abstract TKey GetKey(TOrigin origin);

    /// <summary>
    /// Hides the template; only its clones show.
    /// </summary>
    public virtual void Init()
    {
        if (elementTemplate)
        {
            elementTemplate.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Replaces the elements with one for each origin.
    /// </summary>
    protected virtual void Init(IEnumerable<TOrigin> origins)
    {
        Clear();
        foreach (TOrigin origin in origins)
        {
            Add(origin);
        }
    }

    /// <summary>
    /// Called after the elements have changed; lays the view out again.
    /// </summary>
    public virtual void UpdateContainer()
    {
        RebuildCanvas();
    }

    public void RebuildCanvas()
    {
        Canvas.ForceUpdateCanvases();
    }

    protected virtual T Add(TOrigin origin)
    {
        T uiObject = CreateInstance();
        uiObject.Origin = origin;
        AddToElemens(GetKey(origin), uiObject);
        return uiObject;
    }

    protected virtual T CreateInstance()
    {
        return this.InstantiateClone(elementTemplate, Sibling.SetAsLastSibling);
    }

    public virtual void AddToElemens(TKey originKey, T uiObject)
    {
        m_Elements[originKey] = uiObject;
    }

    public bool Contains(TOrigin origin)
    {
        return m_Elements.ContainsKey(GetKey(origin));
    }

    /// <summary>
    /// The element that shows this origin, or null.
    /// </summary>
    public T GetByOrigin(TOrigin origin)
    {
        T uiObject;
        m_Elements.TryGetValue(GetKey(origin), out uiObject);
        return uiObject;
    }

    public KeyValuePair<TKey, T> FirstOrDefault()
    {
        return m_Elements.FirstOrDefault();
    }

    public Dictionary<TKey, T> GetAllItems()
    {
        return m_Elements;
    }

    public void Foreach(Action<T> action)
    {
        foreach (T uiObject in m_Elements.Values.ToArray())
        {
            action(uiObject);
        }
    }

    public void Remove(T uiObject)
    {
        foreach (KeyValuePair<TKey, T> pair in m_Elements)
        {
            if (pair.Value == uiObject)
            {
                m_Elements.Remove(pair.Key);
                DestroyInstance(uiObject);
                return;
            }
        }
    }

    protected virtual void DestroyInstance(T uiObject)
    {
        Destroy(uiObject.gameObject);
    }

    protected virtual void DestroyAllInstances()
    {
        foreach (T uiObject in m_Elements.Values.ToArray())
        {
            DestroyInstance(uiObject);
        }
        OnlyClear();
    }

    protected virtual void Clear()
    {
        DestroyAllInstances();
    }

    /// <summary>
    /// Forgets the elements without destroying them.
    /// </summary>
    protected virtual void OnlyClear()
    {
        m_Elements.Clear();
    }
}
