/*
 * Roulette variant of a daily-action business. Init copies every argument into the inherited
 * fields and then calls InitPrefab, so the fields are set before the prefab step runs. Action and
 * CloudAction add nothing to the base behaviour. GetCloudInfo picks a localized text from the
 * "Business" table according to whether Ready() returns true at that moment.
 */
using CyleTra;
using System;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

namespace Business
{
    public class RouletteDailyActionBusiness : DailyActionBusiness
    {
        public override void Init(string name, int maxLvl, int price, int maxCount, BuildType buildType, State state, SoftCurrencyType currencyType, Type type)
        {
            this.name = name;
            this.price = price;
            this.maxLvl = maxLvl;
            this.maxCount = maxCount;
            this.buildType = buildType;
            this.state = state;
            this.currencyType = currencyType;
            this.type = type;
            this.InitPrefab();
        }

        public override void Action()
        {
            base.Action();
        }

        public override string GetCloudInfo()
        {
            // The text reflects readiness only at call time; UIBusinessCloud fetches it on Init
            // and on language switch.
            if (Ready())
                return Language.Get("AdsBanner.Ready", "Business");
            else
                return Language.Get("AdsBanner.NotReady", "Business");
        }

        public override void CloudAction()
        {
            base.CloudAction();
        }
    }
}
