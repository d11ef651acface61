public class UIEventWindow : UIPopupWindow
{
    /// <summary>
    /// Serialized so the window can be set up in the inspector; Init replaces it.
    /// </summary>
    [UnityEngine.SerializeField, UnityEngine.Header("UIEventWindow")]
    protected SpecialEventItem m_Item;

    [UnityEngine.SerializeField]
    protected Sibling m_Sibling;

    /// <summary>
    /// Sibling event type.
    /// </summary>
    public virtual Sibling Sibling
    {
        get { return m_Sibling; }
        set { m_Sibling = value; }
    }
    
    /// <summary>
    /// Item info.
    /// </summary>
    public virtual SpecialEventItem Item
    {
        get { return m_Item; }
    }

    /// <summary>
    /// Init window data.
    /// </summary>
    /// <param name="item">Item info.</param>
    public virtual void Init(SpecialEventItem item)
    {
        // Only stores the item; nothing on screen is refreshed here.
        m_Item = item;
    }
}
