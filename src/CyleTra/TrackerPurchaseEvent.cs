/*
 * Tracker event that compares CyleTraController's purchase count with the purchases field using
 * the selected comparer, with the controller value on the left. For example, with LessEqual and
 * purchases 2, counts of 0, 1 and 2 are ready.
 */
namespace CyleTra
{
    using Assets.Scripts.Cutscene;

    public class TrackerPurchaseEvent : TrackerEvent
    {
        public int purchases;
        public ComparerType comparer;
        public override bool IsReady()
        {
            switch (comparer)
            {
                case ComparerType.Equal:
                    return MonoSingleton<CyleTraController>.Instance.purchases == this.purchases;
                case ComparerType.Greater:
                    return MonoSingleton<CyleTraController>.Instance.purchases > this.purchases;
                case ComparerType.Less:
                    return MonoSingleton<CyleTraController>.Instance.purchases < this.purchases;
                case ComparerType.GreaterEqual:
                    return MonoSingleton<CyleTraController>.Instance.purchases >= this.purchases;
                case ComparerType.LessEqual:
                    return MonoSingleton<CyleTraController>.Instance.purchases <= this.purchases;
                // Any comparer value outside the five handled cases makes the event never ready.
                default:
                    return false;
            }
        }
    }
}
