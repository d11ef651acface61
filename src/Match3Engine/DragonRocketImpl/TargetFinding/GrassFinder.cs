/*
 * Gathers the slots that Jelly items sit on and hands them to result through RandomMigrate with
 * the requested count.
 */
using System;
using System.Collections.Generic;
using Match3Engine.Core.Filtering;

namespace Match3Engine.DragonRocketImpl.TargetFinding
{
	public class GrassFinder : IFinder<Slot>
	{
		private List<Slot>                 _cacheItemlist;
		private CastFilter<Jelly, Slot> _itemTargetFilter;

		public GrassFinder()
		{
			_cacheItemlist = new List<Slot>();
			// Jelly refers to its slot directly rather than through a parentSlot, so that slot
			// serves as both the test and the result.
			_itemTargetFilter = new CastFilter<Jelly, Slot>(jelly => jelly.slot != null, jelly => jelly.slot);
		}

		public void Get(ref List<Slot> result, int count, FieldAssistant field)
		{
			List<Jelly> itemList = field.GetCachedItems<Jelly>();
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
