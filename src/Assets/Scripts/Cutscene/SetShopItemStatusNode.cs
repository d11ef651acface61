using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

namespace Assets.Scripts.Cutscene
{
    [System.Serializable]
    [NodeGroup("Shop")]
    public class SetShopItemStatusNode : ActionNode
    {
        public string ShopItemKey;
        public Shop.Status Status;

        public SetShopItemStatusNode()
        {
        }

        public override void Start()
        {
            base.Start();
            UnlockShopItem();
            Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            UnlockShopItem();
        }

        public void UnlockShopItem()
        {
            MonoSingleton<Shop.ShopController>.Instance.SetShopItemStatus(ShopItemKey, Status);
        }
    }
}
