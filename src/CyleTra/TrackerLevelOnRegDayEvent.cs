/*
 * Level tracker that also requires the first entry time to lie between minDay and regDay; the day
 * check runs only after the level matches.
 */
namespace CyleTra
{
    using Assets.Scripts.Cutscene;

    public class TrackerLevelOnRegDayEvent : TrackerLevelEvent
    {
        public int minDay;
        public int regDay;
        public override bool IsReady()
        {
            return base.IsReady() && DateTimeUtils.IsTimeBetweenDays(MonoSingleton<CyleTraController>.Instance.firstEntryTime,
                                                                     minDay, regDay);
        }
    }
}
