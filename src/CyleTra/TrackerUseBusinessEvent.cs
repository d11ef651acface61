/*
 * Tracker event that is ready when the name of CyleTraController's last used business item equals
 * businessName.
 */
namespace CyleTra
{
    using Assets.Scripts.Cutscene;

    public class TrackerUseBusinessEvent : TrackerEvent
    {
        public string businessName;
        public override bool IsReady()
        {
            return MonoSingleton<CyleTraController>.Instance.lastBusinessItem.name == this.businessName;
        }
    }
}
