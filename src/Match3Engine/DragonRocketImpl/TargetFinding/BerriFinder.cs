/*
 * Gathers the slots of cached simple chips that carry one berry id, have a parent slot and are not
 * being destroyed. It then hands them with the requested count to Utils.RandomMigrate to fill
 * result.
 */
using System.Collections.Generic;
using Match3Engine.Core.Filtering;

namespace Match3Engine.DragonRocketImpl.TargetFinding
{
    public class BerriFinder : IFinder<Slot>
    {
        private List<Slot> _cacheItemlist;
        private CastFilter<SimpleChip, Slot> _itemTargetFilter;

        public BerriFinder(int berryId)
        {
            _cacheItemlist = new List<Slot>();
            // The lambda captures berryId, so each instance matches exactly one id. The checks run
            // in order, so parentSlot is known to be non-null before IsDestroing and the selector
            // read it.
            _itemTargetFilter = new CastFilter<SimpleChip, Slot>(chip => (chip.cId == berryId && chip.GetChip().parentSlot != null && !chip.GetChip().IsDestroing), chip => chip.GetChip().parentSlot.slot);
        }

        public void Get(ref List<Slot> result, int count, FieldAssistant field)
        {
            var caches = field.GetCachedItems<SimpleChip>();
            // A null or empty chip cache leaves result untouched, and the buffer is cleared before
            // reuse.
            if (caches != null && 0 < caches.Count)
            {
                _cacheItemlist.Clear();
                _itemTargetFilter.Filtrate(ref _cacheItemlist, caches);
                Utils.RandomMigrate<Slot>(result, _cacheItemlist, count);
            }
        }

        public void Destroy()
        {
            _cacheItemlist.Clear();
            _cacheItemlist = null;
            _itemTargetFilter = null;
        }
    }
}
