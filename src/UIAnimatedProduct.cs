using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A gift box: Spawn puts the product's own UI into it, OpenGift plays the opening and SendGiftEnd
/// the flight away. Clicking it opens it and then tells callback.
/// </summary>
public class UIAnimatedProduct : UIBaseProduct
{
    private const string OPENED = "Opened";
    private const string SEND = "Send";

    public Animator animController;

    public RectTransform content;

    public float openDuration = 0.5f;

    public float sendDuration = 0.766f;

    public Action<UIAnimatedProduct> callback;

    protected UIBaseProduct m_Spawned;

    /// <summary>
    /// Shows the product's UI inside the box, once per product.
    /// </summary>
    public void Spawn()
    {
        if (m_Spawned != null || Origin == null || Origin.Source == null)
        {
            return;
        }
        UIBaseProduct ui = Origin.Source.GetUI();
        if (ui == null)
        {
            return;
        }
        m_Spawned = this.InstantiateClone(ui, content != null ? content : transform, Sibling.SetAsLastSibling);
        m_Spawned.Origin = Origin;
    }

    /// <summary>
    /// Removes the spawned product and closes the box.
    /// </summary>
    public void Clear()
    {
        if (m_Spawned != null)
        {
            Destroy(m_Spawned.gameObject);
            m_Spawned = null;
        }
        animController.SetBool(OPENED, false);
    }

    public IEnumerator OpenGift()
    {
        animController.SetBool(OPENED, true);
        yield return new WaitForSeconds(openDuration);
    }

    public IEnumerator SendGiftEnd()
    {
        animController.SetTrigger(SEND);
        yield return new WaitForSeconds(sendDuration);
    }

    public virtual void OnGiftClick()
    {
        StartCoroutine(GiftClickRoutine());
    }

    private IEnumerator GiftClickRoutine()
    {
        yield return StartCoroutine(OpenGift());
        callback.SafeCall(this);
    }
}
