/*
 * Holds business settings as serialized node fields and builds runtime BusinessItem objects from
 * them. BusinessNode holds the fields that every node shares; TimedBusinessNode adds a time array
 * and DailyBusinessNode adds maxCount. Each concrete node's GetBuilding creates a new item, passes
 * the relevant fields to that item's Init and then hands over its upgrades list.
 * AdsTimedActionBusinessNode inherits all its fields from TimedActionBusinessNode and changes only
 * the item type it creates.
 */
using Assets.Scripts.Cutscene;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Sprites;


namespace Business
{
    /// <summary>
    /// The group is given as a literal string; it has the same value as
    /// NodeGroupAttribute.BusinessGroupConstants.TIMED.
    /// </summary>
    [Assets.Scripts.Cutscene.NodeGroup("Timed")]
    public class TimedActionBusinessNode : TimedBusinessNode
    {
        #region Serialize properties
        [SerializeField]
        public AssetBundleSprite overrideSpriteAsset;


        #endregion

        #region Public
        
        /// <summary>
        /// Returns null when the asset has no source name. overrideSpriteAsset itself must be
        /// assigned, or reading m_Source throws.
        /// </summary>
        public Sprite storeIcon {
            get
            {
                if (!string.IsNullOrEmpty(overrideSpriteAsset.m_Source))
                    return overrideSpriteAsset.GetSource();
                else
                    return null;
            }
        }

        /// <summary>
        /// Each call makes a fresh TimedActionBusiness, so callers get separate items from the same
        /// node. The item's icon is read from storeIcon at this point.
        /// </summary>
        public override BusinessItem GetBuilding()
        {
            var action = new TimedActionBusiness();
            action.Init(businessName, time, maxLvl, price, buildType, state, currencyType, type, storeIcon);
            action.upgrades = upgrades;
            return action;
        }
        #endregion
    }


    /// <summary>
    /// Lets this node be created as an asset from the editor's Create menu under Business.
    /// </summary>
    [CreateAssetMenu(menuName = "Business/AdsTimedAction")]
    public class AdsTimedActionBusinessNode : TimedActionBusinessNode
    {
        public AdsTimedActionBusinessNode()
        {
        }

        /// <summary>
        /// This matches the parent's GetBuilding step for step, except that it creates an
        /// AdsTimedActionBusiness.
        /// </summary>
        public override BusinessItem GetBuilding()
        {
            var action = new AdsTimedActionBusiness();
            action.Init(businessName, time, maxLvl, price, buildType, state, currencyType, type, storeIcon);
            action.upgrades = upgrades;
            return action;
        }
    }

    [NodeGroup(NodeGroupAttribute.BusinessGroupConstants.DAILY)]
    public class DailyActionBusinessNode : DailyBusinessNode
    {
        #region Public

        /// <summary>
        /// Daily items take maxCount where timed items take the time array, and they get no icon.
        /// </summary>
        public override BusinessItem GetBuilding()
        {
            var action = new DailyActionBusiness();
            action.Init(businessName, maxLvl, price, maxCount, buildType, state, currencyType, type);
            action.upgrades = upgrades;
            return action;
        }
        #endregion
    }

    public abstract class BusinessNode : Node
    {
        #region Serialize properties
        [SerializeField] public string businessName;
        [SerializeField] public int maxLvl;
        [SerializeField] public int level;
        [SerializeField] public int price;
        [SerializeField] public SoftCurrencyType currencyType = SoftCurrencyType.Coins;
        [SerializeField] public BusinessItem.BuildType buildType;
        [SerializeField] public BusinessItem.Type type;
        [SerializeField] public BusinessItem.State state;
        [SerializeField] public List<UpgradableItemWithConditions> upgrades = new List<UpgradableItemWithConditions>();
        #endregion
        
        #region Public
        /// <summary>
        /// Each concrete node returns a newly created item, initialised from the fields above.
        /// </summary>
        public abstract BusinessItem GetBuilding();
        #endregion
    }

    public abstract class DailyBusinessNode : BusinessNode
    {
        #region Serialize properties
        [SerializeField] public int maxCount;
        #endregion
    }

    public abstract class TimedBusinessNode : BusinessNode
    {
        #region Serialize properties
        [SerializeField, Header("TimedBusiness")] public int[] time;
        #endregion
    }

    /// <summary>
    /// Holds a group name like NodeGroupAttribute does, but with its own set of group constants.
    /// </summary>
    public class BusinessNodeGroupAttribute : System.Attribute
    {
        public string groupName;

        public BusinessNodeGroupAttribute(string name)
        {
            groupName = name;
        }

        public class GroupConstants
        {
            public const string TIMED_CURRECY = "TimedCurrecny";
            public const string TIMED_ACTION = "TimedAction";
            public const string DAILY_CURRENCY = "DailyCurrency";
            public const string DAILY_ACTION = "DailyAction";
        }
    }
}
