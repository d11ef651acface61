/*
 * Gathers the slots of ToyBox items that have a parentSlot and hands them to result through
 * RandomMigrate with the requested count.
 */
using System;
using System.Collections.Generic;
using Match3Engine.Core.Filtering;

namespace Match3Engine.DragonRocketImpl.TargetFinding
{
	public class ToyBoxFinder : IFinder<Slot>
	{
		private List<Slot>                              _cacheItemlist;
		private CastFilter<ToyBox, Slot>             _itemTargetFilter;

		public ToyBoxFinder()
		{
			_cacheItemlist = new List<Slot>();
			_itemTargetFilter = new CastFilter<ToyBox, Slot>(item => item.parentSlot != null, item => item.parentSlot.slot);
		}

		public void Get(ref List<Slot> result, int count, FieldAssistant field)
		{
			List<ToyBox> itemList = field.GetCachedItems<ToyBox>();
			if (itemList != null && 0 < itemList.Count)
			{
				_cacheItemlist.Clear();
				_itemTargetFilter.Filtrate(ref _cacheItemlist, itemList);
				result.RandomMigrate(_cacheItemlist, count);
			}
		}

		/// <summary>
		/// Releases the reused cache and filter. Get must not be called after this, because it
		/// would try to clear a null list.
		/// </summary>
		public void Destroy()
		{
			_cacheItemlist.Clear();
			_cacheItemlist = null;
			_itemTargetFilter = null;
		}
	}
}
