/*
 * Abstract base for a buildable business. It holds store data, the current State, the level, a
 * list of upgrades and callbacks. Unlock moves the item to Available. Build either activates an
 * item that already counts as bought or pays price in currencyType through GameController, then
 * sets Built and runs OnBuildAction. Remove moves it back to AvailableFree and destroys the placed
 * building. Upgrade progress goes through the upgrade entry indexed by level, and most transitions
 * report a TrackBusinessData to AnalyticsController.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

namespace Business
{
    public abstract class BusinessItem
    {
        public string name;
        public GameObject businessBuildingPrefab;
        public BusinessBuilding businessBuilding;
        public int maxLvl;
        public int level;
        public Sprite storeIcon;
        public int price;
        public enum BuildType
        {
            Big,
            Small
        }
        public BuildType buildType;
        public List<UpgradableItemWithConditions> upgrades = new List<UpgradableItemWithConditions>();

        public enum Type
        {
            Food,
            Fun,
            Store
        }
        public Type type;
        public enum State
        {
            Locked,
            Available,
            AvailableFree,
            Built,
            Gift
        }
        public State state;
        public SoftCurrencyType currencyType;
        public int buildZoneID;
        public UnityAction onBuyProgress;
        public UnityAction onLevelProgress;
        public UnityAction onPlay;
        public UnityAction onUpgrade;
        bool m_activeCloud;
        public abstract bool Ready();
        public abstract string GetCloudInfo();

        /// <summary>
        /// Setting the flag also refreshes the building's skin, and skips that step when no
        /// building is attached.
        /// </summary>
        public virtual bool activeCloud
        {
            get {
                return m_activeCloud;
            }
            set {
                m_activeCloud = value;
                if (businessBuilding)
                {
                    businessBuilding.UpdateSkin();
                }
            }
        }

        /// <summary>
        /// Action and CloudAction both report the item's use to CyleTraController; subclasses
        /// extend them with their own behaviour.
        /// </summary>
        public virtual void Action()
        {
            MonoSingleton<CyleTra.CyleTraController>.Instance.TrackUseBusiness(this);
        }

        public virtual void CloudAction()
        {
            MonoSingleton<CyleTra.CyleTraController>.Instance.TrackUseBusiness(this);
        }

        /// <summary>
        /// Empty hook that Build calls after setting Built, on both the free path and the paid
        /// path.
        /// </summary>
        public virtual void OnBuildAction()
        {

        }

        public void InitPrefab()
        {
            // Loads the prefab whose asset name matches the item's name from the "commonresources"
            // bundle.
            businessBuildingPrefab = MonoSingleton<AssetBundlesLoader>.Instance.GetResourceAsset<GameObject>(
                "commonresources", "Business/BusinessPrefabs", name, "prefab", true);
        }

        /// <summary>
        /// Returns true once the item is Built. Returns false only when it is not bought and
        /// TrySubstractCurrency fails; in that case state is left unchanged.
        /// </summary>
        public bool Build()
        {
            TrackBusinessData businessData;
            // Built, AvailableFree and Gift items are activated without charge, and only an
            // "activate" event is reported.
            if (IsBought())
            {
                state = State.Built;
                OnBuildAction();
                // The business event is only reported when an AnalyticsController instance exists.
                if (MonoSingleton<AnalyticsController>.HasInstance)
                {
                    businessData = new TrackBusinessData()
                    {
                        businessId = name,
                        actionId = "activate",
                        level = level
                    };
                    MonoSingleton<AnalyticsController>.Instance.TrackBusiness(businessData);
                }
                return true;
            }
            else if (MonoSingleton<GameController>.Instance.TrySubstractCurrency(price, currencyType))
            {
                // Reached when TrySubstractCurrency returned true for price in currencyType.
                state = State.Built;
                OnBuildAction();

                if (MonoSingleton<AnalyticsController>.HasInstance)
                {
                    // The buy event records what was spent keyed by the currency's enum value, for
                    // example {(int)currencyType: price}. A separate activate event follows, so
                    // both build paths report "activate".
                    businessData = new TrackBusinessData()
                    {
                        businessId = name,
                        actionId = "buy",
                        level = level,
                        currencySpent = new Dictionary<int, int>()
                        {
                            {(int)currencyType, price}
                        }
                    };
                    MonoSingleton<AnalyticsController>.Instance.TrackBusiness(businessData);

                    TrackBusinessData activateBusinessData = new TrackBusinessData()
                    {
                        businessId = name,
                        actionId = "activate",
                        level = level,
                    };
                    MonoSingleton<AnalyticsController>.Instance.TrackBusiness(activateBusinessData);
                }
                if (name == "AdsBanner")
                {
                }
                else if (name == "HotDogBus")
                {
                    // Only the item named "HotDogBus" sends this extra product movement report; it
                    // passes price, and every other argument is fixed.
                    MonoSingleton<BraredexBackofficeAnalyticsController>.Instance.ProductMovements(15, "FoodCart", 5, 3, 1, price, string.Empty, "Location", false, string.Empty);
                }
                // Coins spent are recorded for every paid build, whatever the item's name.
                TrackCoinsData trackCoinsData = new TrackCoinsData(AnalyticsConstants.GetBusinessName(name), "business");
                MonoSingleton<AnalyticsController>.Instance.TrackCoinsSpent(price, trackCoinsData);

                return true;
            }
            else
            {
                return false;
            }
        }

        public void Remove()
        {
            // AvailableFree counts as bought in IsBought, so a later Build reactivates the item
            // without charging again.
            state = State.AvailableFree;
            buildZoneID = -1;

            // The "remove" event and the destroy happen only when a building object is actually
            // placed.
            if (businessBuilding.buildingObject != null)
            {
                TrackBusinessData businessData = new TrackBusinessData()
                {
                    businessId = name,
                    actionId = "remove",
                    level = level
                };
                MonoSingleton<AnalyticsController>.Instance.TrackBusiness(businessData);

                GameObject.Destroy(businessBuilding.buildingObject.gameObject);
            }
        }

        public void Upgrade()
        {
            // With maxLvl 3, levels 0 and 1 pass this check and level 2 does not, so upgrades stop
            // one below maxLvl.
            if (level < maxLvl - 1)
            {
                EventHelper.SafeCall(onUpgrade);

                TrackBusinessData businessData = new TrackBusinessData()
                {
                    businessId = name,
                    actionId = "upgrade",
                    level = level
                };
                MonoSingleton<AnalyticsController>.Instance.TrackBusiness(businessData);
            }
        }

        public void Unlock()
        {
            state = State.Available;

            TrackBusinessData businessData = new TrackBusinessData()
            {
                businessId = name,
                actionId = "available",
                level = level
            };
            MonoSingleton<AnalyticsController>.Instance.TrackBusiness(businessData);
        }

        /// <summary>
        /// Returns the upgrade at index level, or null once level reaches the list length; for
        /// example, with 2 upgrades and level 2 it returns null.
        /// </summary>
        public UpgradableItemWithConditions GetCurrentUpgradeItem()
        {
            if (level < upgrades.Count)
            {
                return upgrades[level];
            }
            return null;
        }

        public void IncreaseProgressByPlay()
        {
            UpgradableItemWithConditions upgradeItem = GetCurrentUpgradeItem();
            // The callback sets this item as BuildManager's current business item and then clears
            // onPlay, so it runs at most once per assignment.
            onPlay = () => {
                MonoSingleton<GameController>.Instance.BuildManager.currentBusinessItem = this;
                onPlay = null;
            };
            // Both progress methods use the upgrade entry directly, so they require
            // GetCurrentUpgradeItem to return a non-null entry for the current level.
            upgradeItem.upgrade.PlayLevel(onPlay);
        }

        public void IncreaseProgressByBuy(Price price)
        {
            UpgradableItemWithConditions upgradeItem = GetCurrentUpgradeItem();
            upgradeItem.upgrade.TryIncreaseProgressByBuy(price, onBuyProgress);
        }

        /// <summary>
        /// Locked and Available return false; Built, AvailableFree and Gift return true.
        /// </summary>
        public bool IsBought()
        {
            if (state == State.Built || state == State.AvailableFree || state == State.Gift)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

}
