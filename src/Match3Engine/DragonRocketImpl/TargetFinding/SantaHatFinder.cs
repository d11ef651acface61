/*
 * Targets the cells below SantaHat items. A hat in a parentSlot whose slot has a Bottom neighbour
 * yields that bottom slot, and these fill result first. When result is still short of count, the
 * Left and Right neighbours of those bottom slots become a fallback pool that makes up the
 * difference. The caches and filters live for the finder's lifetime and are released by Destroy.
 */
using System;
using System.Collections.Generic;
using Match3Engine.Core.Filtering;

namespace Match3Engine.DragonRocketImpl.TargetFinding
{
	public class SantaHatFinder : IFinder<Slot>
	{
		private List<Slot>                _cacheBottomlist;
		private List<Slot>                _cacheSlideSlotlist;
		private CastFilter<Slot, Slot>     _leftSlideFilter;
		private CastFilter<Slot, Slot>     _rightSlideFilter;
		private CastFilter<SantaHat, Slot> _bottomTargetFilter;

		public SantaHatFinder()
		{
			_cacheBottomlist = new List<Slot>();
			_cacheSlideSlotlist = new List<Slot>();
			_bottomTargetFilter = new CastFilter<SantaHat, Slot>(item => item.parentSlot != null && item.parentSlot.slot[Side.Bottom] != null, item => item.parentSlot.slot[Side.Bottom]);
			_leftSlideFilter    = new CastFilter<Slot, Slot>(slot => slot[Side.Left] != null, slot => slot[Side.Left]);
			_rightSlideFilter   = new CastFilter<Slot, Slot>(slot => slot[Side.Right] != null, slot => slot[Side.Right]);
		}

		public void Get(ref List<Slot> result, int count, FieldAssistant field)
		{
			List<SantaHat> itemList = field.GetCachedItems<SantaHat>();
			if (itemList != null && 0 < itemList.Count)
			{
				_cacheBottomlist.Clear();
				_cacheSlideSlotlist.Clear();
				_bottomTargetFilter.Filtrate(ref _cacheBottomlist, itemList);
				if (0 < _cacheBottomlist.Count)
				{
					result.RandomMigrate(_cacheBottomlist, count);
				}
				// result.Count includes anything the caller put in beforehand: with count 3 and 2
				// slots already held, only 1 more is requested from the side slots.
				if (result.Count < count)
				{
					_leftSlideFilter.Filtrate(ref _cacheSlideSlotlist, _cacheBottomlist);
					_rightSlideFilter.Filtrate(ref _cacheSlideSlotlist, _cacheBottomlist);
					result.RandomMigrate(_cacheSlideSlotlist, count - result.Count);
				}
			}
		}

		public void Destroy()
		{
			_cacheBottomlist.Clear();
			_cacheSlideSlotlist.Clear();
			_cacheBottomlist    = null;
			_cacheSlideSlotlist = null;
			_leftSlideFilter    = null;
			_rightSlideFilter   = null;
			_bottomTargetFilter = null;
		}
	}
}
