using UnityEngine;

/// <summary>
/// A UI element that shows one data item, its Origin.
/// </summary>
public abstract class UIObject<TOrigin> : MonoBehaviour
{
    private TOrigin m_Origin;

    /// <summary>
    /// Setting it shows the new item through OnOriginSet.
    /// </summary>
    public TOrigin Origin
    {
        get { return m_Origin; }
        set
        {
            m_Origin = value;
            OnOriginSet();
        }
    }

    protected abstract void OnOriginSet();
}
