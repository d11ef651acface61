using System.Collections.Generic;

/// <summary>
/// A container that keeps removed elements hidden and reuses them for the next items, instead of
/// destroying and cloning again.
/// </summary>
public abstract class UIContainerWithPool<T, TOrigin, TKey> : UIContainer<T, TOrigin, TKey> where T : UIObject<TOrigin>
{
    private readonly Stack<T> m_Pool = new Stack<T>();

    protected override T CreateInstance()
    {
        while (m_Pool.Count > 0)
        {
            T pooled = m_Pool.Pop();
            if (pooled)
            {
                pooled.gameObject.SetActive(true);
                pooled.transform.SetAsLastSibling();
                return pooled;
            }
        }
        return base.CreateInstance();
    }

    protected override void DestroyInstance(T uiObject)
    {
        uiObject.gameObject.SetActive(false);
        m_Pool.Push(uiObject);
    }
}
