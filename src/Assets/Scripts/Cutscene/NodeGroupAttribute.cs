/*
 * Defines an attribute that tags node classes with a group name string. The nested constant
 * classes hold the group strings passed to it; two of them contain a slash and start with the text
 * of OTHER or ANALYTICS.
 */
using Business;

namespace Assets.Scripts.Cutscene
{
    public class NodeGroupAttribute : System.Attribute
    {
        public string groupName;

        public NodeGroupAttribute(string name)
        {
            groupName = name;
        }

        /// <summary>
        /// These are the general node groups; unlike the business groups below, the shown nodes do
        /// not reference them.
        /// </summary>
        public class GroupConstants
        {
            public const string CHARACTER = "Character";
            public const string CUT_SCENE = "CutScene";
            public const string MOVE = "Move";
            public const string BUILDING = "Building";
            public const string FUE = "Fue";
            public const string CAMERA = "Camera";
            public const string OTHER = "Other";
            public const string MATCH3 = "Match3";
            public const string QUESTS = "Quest";
            public const string MAIL = "Mail";
            public const string SHOP = "Shop";
            public const string TRAINING = "Training";
            public const string ANALYTICS = "Analytics";
            public const string TOOLTIPS = "Tooltips";
            public const string JOURNAL = "Journal";
            public const string TOURNAMENTS = "Tournaments";
            public const string NOTIFICATIONS = "Other/Notifications";
            public const string OLD = "Old";
            public const string LIVE_TUNE = "Analytics/LiveTune";

        }

        /// <summary>
        /// These groups are for business nodes: TimedActionBusinessNode passes the TIMED text as a
        /// literal, and DailyActionBusinessNode references DAILY.
        /// </summary>
        public class BusinessGroupConstants
        {
            public const string TIMED = "Timed";
            public const string DAILY = "Daily";
        }
    }
}
