/*
 * Fills the container with new available IAP products once, limited by capacity, and then
 * recalculates the layout.
 */
using System.Collections.Generic;
using UnityEngine;

public class UINewProductsContainer : UIProductsContainer
{
    public override void UpdateContainer()
    {
        if (!_initialized)
        {
            List<IAPProduct> avaliableProducts = MonoSingleton<IapController>.Instance.GetNewAvaliableProducts();
            for (int i = 0; i < avaliableProducts.Count; i++)
            {
                // A capacity of 0 or less means no limit; for example, capacity 3 adds items 0 to
                // 2 and skips the rest.
                if (capacity > 0 && i >= capacity) continue;
                Add(avaliableProducts[i]);
            }

            _initialized = true;

            if (layout)
            {
                layout.CalculateLayout();
            }
        }
    }
}
