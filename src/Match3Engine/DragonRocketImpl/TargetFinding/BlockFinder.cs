/*
 * Gathers the slots of BlockChip items on the field and hands them to result through RandomMigrate
 * with the requested count. One list and one filter are reused across calls; Destroy nulls both,
 * so Get must come before it.
 */
using System;
using System.Collections.Generic;
using Match3Engine.Core.Filtering;

namespace Match3Engine.DragonRocketImpl.TargetFinding
{
	public class BlockFinder : IFinder<Slot>
	{
		private List<Slot>                     _cacheItemlist;
		private CastFilter<BlockChip, Slot> _itemTargetFilter;

		public BlockFinder()
		{
			_cacheItemlist = new List<Slot>();
			// Chips already being destroyed are left out, as are chips with no parentSlot.
			_itemTargetFilter = new CastFilter<BlockChip, Slot>(chip => chip.parentSlot != null && !chip.IsDestroing, chip => chip.parentSlot.slot);
		}

		public void Get(ref List<Slot> result, int count, FieldAssistant field)
		{
			List<BlockChip> itemList = field.GetCachedItems<BlockChip>();
			if (itemList != null && 0 < itemList.Count)
			{
				_cacheItemlist.Clear();
				_itemTargetFilter.Filtrate(ref _cacheItemlist, itemList);
				result.RandomMigrate(_cacheItemlist, count);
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
