using System.Collections.Generic;

/// <summary>
/// The bank's products, filled once from the payment controller. A capacity of 0 or less shows
/// every product.
/// </summary>
public class UIProductsContainer : UIContainer<UIProductBase, IAPProduct, string>
{
    public int capacity;

    public UIAdvancedLayoutGroup layout;

    protected bool _initialized;

    protected override string GetKey(IAPProduct origin)
    {
        return origin.Key;
    }

    public override void UpdateContainer()
    {
        if (!_initialized)
        {
            Init();
            List<IAPProduct> avaliableProducts = MonoSingleton<IapController>.Instance.GetAvaliableProducts();
            for (int i = 0; i < avaliableProducts.Count; i++)
            {
                if (capacity > 0 && i >= capacity) continue;
                Add(avaliableProducts[i]);
            }

            _initialized = true;

            if (layout)
            {
                layout.CalculateLayout();
            }
        }
        base.UpdateContainer();
    }
}
