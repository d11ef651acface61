using UnityEngine;

namespace Business
{
    /// <summary>
    /// A business whose action becomes ready a set time after the last one. What the action gives,
    /// and when it restarts the timer, is up to the subclass.
    /// </summary>
    public class TimedActionBusiness : TimedBusinessItem
    {
        public void Init(string name, int[] time, int maxLvl, int price, BusinessItem.BuildType buildType, BusinessItem.State state, SoftCurrencyType currencyType, BusinessItem.Type type, Sprite storeIcon)
        {
            this.name = name;
            this.time = time;
            this.maxLvl = maxLvl;
            this.price = price;
            this.buildType = buildType;
            this.state = state;
            this.currencyType = currencyType;
            this.type = type;
            this.storeIcon = storeIcon;
            InitPrefab();
        }

        public override string GetCloudInfo()
        {
            if (Ready())
                return Language.Get(name + ".Ready", "Business");
            return TextUtils.SecondsToText(GetLeftTime());
        }
    }
}
