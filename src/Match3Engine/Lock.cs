using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// A rope fence around the chip of a cell: the chip stays put and cannot be swapped, but it
    /// can still be matched, and each match of it or blast cuts one rope. The last rope counts
    /// for the lock goal.
    /// </summary>
    public class Lock : Block
    {
        protected override int CollectId
        {
            get { return 30; }
        }

        void Awake()
        {
            FieldAssistant.main.CacheItem(this);
        }

        void OnDestroy()
        {
            if (FieldAssistant.main)
            {
                FieldAssistant.main.RemoveCachedItem(this);
            }
        }

        public override bool ProcessMatchIn()
        {
            TryCrush();
            return true;
        }

        public override bool ProcessMatchNear(int nearId)
        {
            return false;
        }
    }
}
