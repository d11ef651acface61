/*
 * Tracker event that compares CyleTraController's day count with the days field using the selected
 * comparer, with the controller value on the left. For example, with Greater and days 3, a
 * controller value of 4 is ready and 3 is not.
 */
namespace CyleTra
{
    using Assets.Scripts.Cutscene;

    public class TrackerDayEvent : TrackerEvent
    {
        public int days;
        public ComparerType comparer;

        public override bool IsReady()
        {
            switch (comparer)
            {
                case ComparerType.Equal:
                    return MonoSingleton<CyleTraController>.Instance.days == this.days;
                case ComparerType.Greater:
                    return MonoSingleton<CyleTraController>.Instance.days > this.days;
                case ComparerType.Less:
                    return MonoSingleton<CyleTraController>.Instance.days < this.days;
                case ComparerType.GreaterEqual:
                    return MonoSingleton<CyleTraController>.Instance.days >= this.days;
                case ComparerType.LessEqual:
                    return MonoSingleton<CyleTraController>.Instance.days <= this.days;
                // Any comparer value outside the five handled cases makes the event never ready.
                default:
                    return false;
            }
        }
    }
}
