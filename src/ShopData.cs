using System;
using System.Collections.Generic;
using Shop;

/// <summary>
/// Save section of the journal shop: whether it is open, whether its tutorial was seen, and each
/// item's status.
/// </summary>
[Serializable]
public class ShopData : BaseData
{
    [Serializable]
    public struct SShopItem
    {
        public string key;
        public Status status;
    }

    public bool isAvailable;
    public bool isShopFUEWatched;
    public List<SShopItem> items = new List<SShopItem>();

    public override void Update()
    {
        ShopController controller = MonoSingleton<ShopController>.Instance;
        isAvailable = controller.isAvailable;
        isShopFUEWatched = controller.isShopFUEWatched;
        items.Clear();
        foreach (ShopItem item in controller.shopItems)
        {
            items.Add(new SShopItem { key = item.key, status = item.status });
        }
    }

    /// <summary>
    /// Items the shop no longer has are skipped.
    /// </summary>
    public override void Apply()
    {
        base.Apply();
        ShopController controller = MonoSingleton<ShopController>.Instance;
        controller.isAvailable = isAvailable;
        controller.isShopFUEWatched = isShopFUEWatched;
        foreach (SShopItem saved in items)
        {
            ShopItem item = controller.shopItems.Find(x => x.key == saved.key);
            if (item != null)
            {
                item.status = saved.status;
            }
        }
    }
}
