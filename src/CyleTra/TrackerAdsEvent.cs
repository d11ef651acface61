/*
 * Tracker event that is ready only when CyleTraController's ads count exactly equals the ads
 * field.
 */
using Assets.Scripts.Core;

namespace CyleTra
{
    using Assets.Scripts.Cutscene;

    public class TrackerAdsEvent : TrackerEvent
    {
        public int ads;

        public override bool IsReady()
        {
            return MonoSingleton<CyleTraController>.Instance.ads == this.ads;
        }

    }
}
