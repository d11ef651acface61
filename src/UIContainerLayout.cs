/*
 * Marks a UI container's layout as needing recalculation whenever elements are added, removed,
 * cleared or initialised. It recalculates on enable if the mark is set. Subclasses override
 * CalculateLayout to arrange the elements and must call the base version, which clears the flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class UIContainerLayout<T, TOrigin, TKey> : UIContainer<T, TOrigin, TKey> where T : UIObject<TOrigin>
{
    private bool m_dirty;

    protected override T Add(TOrigin origin)
    {
        SetDirty();
        return base.Add(origin);
    }

    public override void AddToElemens(TKey originKey, T uiObject)
    {
        SetDirty();
        base.AddToElemens(originKey, uiObject);
    }

    protected override void DestroyAllInstances()
    {
        SetDirty();
        base.DestroyAllInstances();
    }

    protected override void Clear()
    {
        SetDirty();
        base.Clear();
    }

    protected override void OnlyClear()
    {
        SetDirty();
        base.OnlyClear();
    }

    protected override void DestroyInstance(T uiObject)
    {
        SetDirty();
        base.DestroyInstance(uiObject);
    }

    protected override void Init(IEnumerable<TOrigin> origins)
    {
        SetDirty();
        base.Init(origins);
    }

    public void SetDirty()
    {
        m_dirty = true;
    }

    /// <summary>
    /// Changes made while the object is disabled are laid out when it is enabled again. While it
    /// stays enabled, nothing here calls CalculateLayout, so callers must call it themselves after
    /// changes.
    /// </summary>
    private void OnEnable()
    {
        if (m_dirty)
        {
            CalculateLayout();
        }
    }

    [ContextMenu("Calculate Layout")]
    public virtual void CalculateLayout()
    {
        m_dirty = false;
    }

    /// <summary>
    /// Rebuilds the container from the TOrigin components on this object and its active children,
    /// then lays them out. Init sets the dirty flag, and CalculateLayout clears it again.
    /// </summary>
    [ContextMenu("Set All Childs")]
    public virtual void SetAllChilds()
    {
        OnlyClear();
        Init(GetComponentsInChildren<TOrigin>());
        CalculateLayout();
    }
}
