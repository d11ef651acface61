/*
 * Abstract base for tracker nodes. Each node carries an event name, a reason and per-platform
 * tokens, and each subclass decides readiness in IsReady.
 */
namespace CyleTra
{
    public abstract class TrackerEvent : Assets.Scripts.Cutscene.Node
    {
        /// <summary>
        /// Defaults to true for every tracker unless changed on the asset.
        /// </summary>
        public bool shouldBeSaved = true;
        public int reason;
        public string eventName;
        public string iosToken;
        public string androidToken;
        public string fbToken;
        public abstract bool IsReady();
    }
}
