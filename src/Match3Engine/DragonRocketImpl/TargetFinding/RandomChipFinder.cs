/*
 * Gathers the slots of all cached simple chips that have a parent slot and are not being
 * destroyed, and hands them with the requested count to Utils.RandomMigrate. DragonTargetFinder
 * uses it under key -1 as the fallback.
 */
using System.Collections.Generic;
using Match3Engine.Core.Filtering;

namespace Match3Engine.DragonRocketImpl.TargetFinding
{
	public class RandomChipFinder : IFinder<Slot>
	{
		private List<Slot> _cacheItemlist;
		private CastFilter<SimpleChip, Slot> _itemTargetFilter;

		public RandomChipFinder()
		{
			_cacheItemlist = new List<Slot>();
			_itemTargetFilter = new CastFilter<SimpleChip, Slot>(chip => (chip.GetChip().parentSlot != null && !chip.GetChip().IsDestroing), chip => chip.GetChip().parentSlot.slot);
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
				Utils.RandomMigrate(result, _cacheItemlist, count);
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
