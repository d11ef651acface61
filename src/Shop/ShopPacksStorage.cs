using System;
using System.Collections.Generic;
using UnityEngine;

namespace Shop
{
    /// <summary>
    /// The shop's settings: whether it exists, the quest that opens it, its tutorial and its packs
    /// of items.
    /// </summary>
    [CreateAssetMenu(menuName = "Shop/ShopPacksStorage")]
    public class ShopPacksStorage : ScriptableObject
    {
        [Serializable]
        public class ShopPack
        {
            public ShopPackType type;
            public List<ShopItem> items = new List<ShopItem>();
        }

        public bool isOn;

        public string questIDToUnlockShop;

        public string shopFUEName;

        public List<ShopPack> packs = new List<ShopPack>();
    }
}
