/*
 * Tracker event that compares CyleTraController's session count with the sessions field using the
 * selected comparer, with the controller value on the left. For example, with GreaterEqual and
 * sessions 5, counts of 5 and above are ready.
 */
namespace CyleTra
{
    using Assets.Scripts.Cutscene;

    public class TrackerSessionEvent : TrackerEvent
    {
        public int sessions;
        public ComparerType comparer;
        public override bool IsReady()
        {
            switch (comparer)
            {
                case ComparerType.Equal:
                    return MonoSingleton<CyleTraController>.Instance.sessions == this.sessions;
                case ComparerType.Greater:
                    return MonoSingleton<CyleTraController>.Instance.sessions > this.sessions;
                case ComparerType.Less:
                    return MonoSingleton<CyleTraController>.Instance.sessions < this.sessions;
                case ComparerType.GreaterEqual:
                    return MonoSingleton<CyleTraController>.Instance.sessions >= this.sessions;
                case ComparerType.LessEqual:
                    return MonoSingleton<CyleTraController>.Instance.sessions <= this.sessions;
                // Any comparer value outside the five handled cases makes the event never ready.
                default:
                    return false;
            }
        }
    }
}
