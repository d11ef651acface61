/*
 * Ads tracker that also needs the first entry time to fall between minDay and regDay according to
 * DateTimeUtils.IsTimeBetweenDays; both conditions must hold.
 */
namespace CyleTra
{
    using Assets.Scripts.Cutscene;
    public class TrackerAdsOnRegDayEvent : TrackerAdsEvent
    {
        public int minDay;
        public int regDay;

        public override bool IsReady()
        {
            return base.IsReady() &&
                DateTimeUtils.IsTimeBetweenDays(MonoSingleton<CyleTraController>.Instance.firstEntryTime,
                                                minDay, regDay);
        }
    }
}
