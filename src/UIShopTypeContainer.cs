/*
 * Builds one category element per ShopPackType value, keyed by that value, and on each update
 * relabels the elements by whether the shop is available before the base update runs.
 */
using System;
using System.Collections.Generic;
using Shop;

/// <summary>
/// The categories of the journal's shop tab, one element per shop pack type.
/// </summary>
public class UIShopTypeContainer : UIContainer<UIShopTypeObject, ShopType, ShopPackType>
{
    protected override ShopPackType GetKey(ShopType origin)
    {
        return origin.shopType;
    }

    public override void Init()
    {
        base.Init();
        List<ShopType> types = new List<ShopType>();
        foreach (ShopPackType packType in Enum.GetValues(typeof(ShopPackType)))
            types.Add(new ShopType { shopType = packType });
        Init(types);
    }

    public override void UpdateContainer()
    {
        // Read once before the loop, so the elements of one update share one availability value.
        bool available = ShopController.Instance.isAvailable;
        Foreach(x => x.UpdateObject(available));
        base.UpdateContainer();
    }
}
