using System.Collections.Generic;
using Products;
using UnityEngine;

/// <summary>
/// Shows the products of a reward at a point of the screen, until the player taps to close it.
/// </summary>
public class UIRewardTooltipPopup : UIPopupWindow
{
    /// <summary>
    /// Moved to the position given to SetData.
    /// </summary>
    public RectTransform tooltip;

    public Transform productsRoot;

    private readonly List<UIBaseProduct> m_Products = new List<UIBaseProduct>();

    public void SetData(IEnumerable<Product> products, Vector3 position)
    {
        for (int i = 0; i < m_Products.Count; i++)
        {
            if (m_Products[i])
            {
                Destroy(m_Products[i].gameObject);
            }
        }
        m_Products.Clear();

        tooltip.position = position;
        foreach (Product product in products)
        {
            UIBaseProduct ui = this.InstantiateClone(product.Source.GetUI(), productsRoot, Sibling.SetAsLastSibling);
            ui.Origin = product;
            m_Products.Add(ui);
        }
    }

    public void OnCloseButtonClick()
    {
        CloseWindow(new PopupCallbackParameters { CallbackType = PopupCallbackType.Accepted });
    }
}
