/*
 * Gathers the slots of cached acorns whose chip has a parent slot, then passes them with the
 * requested count to Utils.RandomMigrate to fill result.
 */
using System.Collections.Generic;
using Match3Engine.Core.Filtering;

namespace Match3Engine.DragonRocketImpl.TargetFinding
{
    public class AcornFinder : IFinder<Slot>
    {
        /// <summary>
        /// This buffer is reused across calls and is cleared before each filtering.
        /// </summary>
        private List<Slot> _cacheItemlist;
        private CastFilter<Acorn, Slot> _itemFilter;

        public AcornFinder()
        {
            _cacheItemlist = new List<Slot>();
            // The predicate checks parentSlot first, so the selector can dereference it safely.
            _itemFilter = new CastFilter<Acorn, Slot>(acorn => acorn.GetChip().parentSlot != null, acorn => acorn.GetChip().parentSlot.slot);
        }

        public void Get(ref List<Slot> result, int count, FieldAssistant field)
        {
            var caches = field.GetCachedItems<Acorn>();
            // A null or empty acorn cache leaves result untouched.
            if (caches != null && 0 < caches.Count)
            {
                _cacheItemlist.Clear();
                _itemFilter.Filtrate(ref _cacheItemlist, caches);
                Utils.RandomMigrate(result, _cacheItemlist, count);
            }
        }

        public void Destroy()
        {
            _cacheItemlist.Clear();
            _cacheItemlist = null;
            _itemFilter = null;
        }
    }
}
