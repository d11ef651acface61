/*
 * Shows the products of a reward pack, with plus signs between them. Closing the popup uses the
 * pack, tracks it with the Wheel source, and reports Accepted to the callback. It then closes,
 * destroys the created items and clears the pack.
 */
using Coffee.UIEffects;
using Products;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIRewardPopup : UIPopupWindow
{
    public UIHorizontalGridLayout layout;
    public UIHorizontalGridLayout plusLayout;
    public GameObject plus;

    private ProductsPack m_GiftsPack;

    public float baseSpacing = 140;
    public float stepSpacing = 20;

    private List<UIBaseProduct> gifts = new List<UIBaseProduct>();


    public ProductsPack GiftsPack{
        get { return m_GiftsPack; }
        set { m_GiftsPack = value; }
    }

    public override void OpenWindow()
    {
        base.OpenWindow();

        // Moves the popup to the end of its siblings so it draws above them.
        transform.SetAsLastSibling();

        if (GiftsPack == null)
        {
            Debug.LogError("GiftsPack null");
            return;
        }

        gifts.Clear();

        int counter = 0;
        foreach(var g in GiftsPack.Products)
        {
            UIBaseProduct ui = gameObject.InstantiateClone<UIBaseProduct>(g.Source.GetUI(), layout.transform, Sibling.SetAsLastSibling);
            ui.Origin = g;

            counter++;

            // Adds a plus after every product except the last, so 3 products get 2 plus signs.
            if (counter < GiftsPack.Products.Count && plus != null)
            {
                gameObject.InstantiateClone<Transform>(plus.transform, plusLayout.transform, Sibling.SetAsLastSibling);
            }
        }

        // Spacing shrinks with the product count. With the defaults, 3 products give 140 - 60 =
        // 80, and more than 7 give a negative value.
        var spacing = baseSpacing - GiftsPack.Products.Count * stepSpacing;
        layout.spacing = new Vector2(spacing, layout.spacing.y);
    }

    public override void CloseWindow()
    {
        // With no pack, the method returns before base.CloseWindow, so the popup stays open.
        if (m_GiftsPack == null)
            return;

        m_GiftsPack.Use();

        m_GiftsPack.Track(ProductsPack.Source.Wheel);
        _callback.Invoke(new PopupCallbackParameters() { CallbackType = PopupCallbackType.Accepted });

        base.CloseWindow();

        // Destroy is deferred to the end of the frame, so indexing by childCount still reaches
        // every child.
        for (int i = 0; i < layout.transform.childCount; i++)
        {
            Destroy(layout.transform.GetChild(i).gameObject);
        }

        for (int i = 0; i < plusLayout.transform.childCount; i++)
        {
            Destroy(plusLayout.transform.GetChild(i).gameObject);
        }

        m_GiftsPack = null;
    }
}
