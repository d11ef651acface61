/*
 * Implements the daily business item that DailyActionBusinessNode builds. Init copies the node's
 * settings and then calls InitPrefab. Action and CloudAction pass straight through to the base
 * class, and the cloud label is localized text chosen by Ready().
 */
using Assets.Scripts.Core;
using UnityEngine;

namespace Business
{
    public class DailyActionBusiness : DailyBusinessItem
    {
        #region Public
        public virtual void Init(string name, int maxLvl, int price, int maxCount, BusinessItem.BuildType buildType, BusinessItem.State state, SoftCurrencyType currencyType, BusinessItem.Type type)
        {
            this.name = name;
            
            this.price = price;
            this.maxLvl = maxLvl;
            this.maxCount = maxCount;

            this.buildType = buildType;
            this.state = state;
            this.currencyType = currencyType;
            this.type = type;

            // Called only after every setting is assigned, so it runs with the node's values
            // already in place.
            InitPrefab();
        }

        public override void Action()
        {
            base.Action();
        }

        public override void CloudAction()
        {
            base.CloudAction();
        }

        public override string GetCloudInfo()
        {
            // The keys and sheet here are the same values as BusinessConstants KEY_READY,
            // KEY_NOT_READY and SHEET_BUSINESS.
            return Language.Get(Ready() ? "AdsBanner.Ready" : "AdsBanner.NotReady", "Business");
        }
        #endregion
    }
}
