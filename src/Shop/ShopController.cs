using System.Collections.Generic;
using Assets.Scripts.Core;

namespace Shop
{
    /// <summary>
    /// The shop of the journal: its items from the shop settings, whether the shop is switched on
    /// (isOn), open to the player (isAvailable) and its tutorial watched.
    /// </summary>
    public class ShopController : MonoSingleton<ShopController>
    {
        public bool isOn;

        public bool isAvailable;

        public bool isShopFUEWatched;

        public ShopPacksStorage shopPacksStorage;

        public List<ShopItem> shopItems = new List<ShopItem>();

        protected override void Init()
        {
            base.Init();
            shopPacksStorage = MonoSingleton<AssetBundlesLoader>.Instance.GetSettingsAsset<ShopPacksStorage>("settings", null, "ShopPacksStorage", "asset");
            shopItems.Clear();
            if (shopPacksStorage == null)
            {
                return;
            }
            isOn = shopPacksStorage.isOn;
            for (int i = 0; i < shopPacksStorage.packs.Count; i++)
            {
                List<ShopItem> items = shopPacksStorage.packs[i].items;
                for (int j = 0; j < items.Count; j++)
                {
                    if (items[j] != null)
                    {
                        shopItems.Add(items[j]);
                    }
                }
            }
        }

        /// <summary>
        /// Unlocks every locked item whose conditions now hold.
        /// </summary>
        public void CheckShopItemsConditions()
        {
            for (int i = 0; i < shopItems.Count; i++)
            {
                ShopItem item = shopItems[i];
                if (item.status == Status.locked && item.CheckConditions())
                {
                    item.status = Status.unlocked;
                }
            }
        }

        /// <summary>
        /// Unknown keys are ignored.
        /// </summary>
        public void SetShopItemStatus(string key, Status status)
        {
            ShopItem item = shopItems.Find(x => x.key == key);
            if (item == null)
            {
                return;
            }
            item.status = status;
            MonoSingleton<StorageController>.Instance.SaveAll();
        }
    }
}
