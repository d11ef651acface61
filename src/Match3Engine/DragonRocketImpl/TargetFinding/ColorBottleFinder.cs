/*
 * Finds target slots for ColorBottle items that sit on a slot and are not yet Filled. For each
 * such bottle in turn, a BerriFinder built from its TargetColor adds slots to a shared cache until
 * count is reached. The gathered slots then go to result through RandomMigrate.
 */
using System.Collections.Generic;
using Match3Engine.Core.Filtering;

namespace Match3Engine.DragonRocketImpl.TargetFinding
{
	public class ColorBottleFinder : IFinder<Slot>
	{
		private List<Slot>       _cacheSlotlist;
		private List<ColorBottle>       _cacheItemlist;
		private Filter<ColorBottle> _itemFilter;

		public ColorBottleFinder()
		{
			_cacheSlotlist = new List<Slot>();
			_cacheItemlist = new List<ColorBottle>();
			_itemFilter = new Filter<ColorBottle>(bottle => bottle.slot != null && !bottle.Filled);
		}

		public void Get(ref List<Slot> result, int count, FieldAssistant field)
		{
			List<ColorBottle> itemList = field.GetCachedItems<ColorBottle>();
			if (itemList != null && 0 < itemList.Count)
			{
				_cacheSlotlist.Clear();
				_cacheItemlist.Clear();
				ColorBottle item;
				IFinder<Slot> collectFinder;
				bool filled = false;
				_itemFilter.Filtrate(ref _cacheItemlist, itemList);
				for (var i = 0; i < _cacheItemlist.Count && filled == false; i++)
				{
					item = _cacheItemlist[i];
					collectFinder = new BerriFinder(item.TargetColor);
					// Each finder is asked only for the shortfall: with count 5, if a first bottle
					// adds 3 slots, the next is asked for 2, and once 5 are held the loop stops.
					collectFinder.Get(ref _cacheSlotlist, count - _cacheSlotlist.Count, field);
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
