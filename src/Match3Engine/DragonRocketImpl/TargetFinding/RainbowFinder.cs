/*
 * Gathers the slots of Rainbow items, reached through each rainbow's chip, and hands them to
 * result through RandomMigrate with the requested count.
 */
using System;
using System.Collections.Generic;
using Match3Engine.Core.Filtering;

namespace Match3Engine.DragonRocketImpl.TargetFinding
{
	public class RainbowFinder : IFinder<Slot>
	{
		private List<Slot>                     _cacheItemlist;
		private CastFilter<Rainbow, Slot> _itemTargetFilter;

		public RainbowFinder()
		{
			_cacheItemlist = new List<Slot>();
			// GetChip is called in both the test and the projection; a rainbow whose chip has no
			// parentSlot is skipped.
			_itemTargetFilter = new CastFilter<Rainbow, Slot>(rainbow => rainbow.GetChip().parentSlot != null, rainbow => rainbow.GetChip().parentSlot.slot);
		}

		public void Get(ref List<Slot> result, int count, FieldAssistant field)
		{
			List<Rainbow> rainbows = field.GetCachedItems<Rainbow>();
			if (rainbows != null && 0 < rainbows.Count)
			{
				_cacheItemlist.Clear();
				_itemTargetFilter.Filtrate(ref _cacheItemlist, rainbows);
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
