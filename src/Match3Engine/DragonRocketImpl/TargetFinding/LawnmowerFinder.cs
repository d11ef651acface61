/*
 * Finds target slots for lawnmowers that are not yet Activated and sit in a parentSlot. For each
 * one in turn, a BerriFinder built from its TargetColor adds slots to a shared cache. The cache
 * then goes to result through RandomMigrate with count.
 */
using System;
using System.Collections.Generic;
using Match3Engine.Core.Filtering;

namespace Match3Engine.DragonRocketImpl.TargetFinding
{
	public class LawnmowerFinder : IFinder<Slot>
	{
		private List<Slot>                    _cacheSlotlist;
		private List<Lawnmower>               _cacheItemlist;
		private Filter<Lawnmower>             _itemFilter;
		public LawnmowerFinder()
		{
			_cacheSlotlist = new List<Slot>();
			_cacheItemlist = new List<Lawnmower>();
			_itemFilter = new Filter<Lawnmower>(lawnmower => lawnmower.Activated == false && lawnmower.parentSlot != null);
		}

		public void Get(ref List<Slot> result, int count, FieldAssistant field)
		{
			List<Lawnmower> lawnmowerItems = field.GetCachedItems<Lawnmower>();
			if (lawnmowerItems != null && 0 < lawnmowerItems.Count)
			{
				_cacheSlotlist.Clear();
				_cacheItemlist.Clear();
				Lawnmower lawnmower;
				IFinder<Slot> iFinder;
				bool filled = false;
				_itemFilter.Filtrate(ref _cacheItemlist, lawnmowerItems);
				// The loop ends once count slots are held: with count 2, if a first lawnmower
				// supplies 2 slots, later lawnmowers are never queried.
				for (var i = 0; i < _cacheItemlist.Count && filled == false; i++)
				{
					lawnmower = _cacheItemlist[i];
					iFinder = new BerriFinder(lawnmower.TargetColor);
					iFinder.Get(ref _cacheSlotlist, count - _cacheSlotlist.Count, field);
					filled = count <= _cacheSlotlist.Count;
				}
				result.RandomMigrate(_cacheSlotlist, count);
			}

		}

		public void Destroy()
		{
			_cacheSlotlist.Clear();
			_cacheItemlist.Clear();
			_cacheSlotlist = null;
			_cacheItemlist = null;
			_itemFilter    = null;
		}
	}
}
