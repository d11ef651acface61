/*
 * Tracker event whose readiness check always returns true when evaluated.
 */
namespace CyleTra
{
    using Assets.Scripts.Cutscene;

    public class TrackerBankPopupEvent : TrackerEvent
    {
        public override bool IsReady() { return true; }
    }
}
