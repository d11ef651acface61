/*
 * Targets the slot directly below each cached juice item rather than the juice's own slot. When
 * those bottom slots do not bring result up to count, it falls back to the left and right
 * neighbours of the bottom slots. Both buffers are reused and cleared at the start of each call.
 */
using System;
using System.Collections.Generic;
using Match3Engine.Core.Filtering;

namespace Match3Engine.DragonRocketImpl.TargetFinding
{
	public class JuiceFinder : IFinder<Slot>
	{
		private List<Slot> _cacheBottomlist;
		private List<Slot> _cacheSlideSlotlist;

		private CastFilter<Slot, Slot> _leftSlideFilter;
		private CastFilter<Slot, Slot> _rightSlideFilter;
		private CastFilter<Juice, Slot> _bottomTargetFilter;
		
		public JuiceFinder()
		{
			_cacheBottomlist = new List<Slot>();
			_cacheSlideSlotlist = new List<Slot>();
			
			// Only juice with a parent slot and an existing bottom neighbour qualifies, and the
			// selector returns that neighbour.
			_bottomTargetFilter = new CastFilter<Juice, Slot>(juice => (juice.GetChip().parentSlot != null && juice.GetChip().parentSlot.slot[Side.Bottom] != null), juice => juice.GetChip().parentSlot.slot[Side.Bottom]);
			_leftSlideFilter = new CastFilter<Slot, Slot>(slot => slot[Side.Left] != null, slot => slot[Side.Left]);
			_rightSlideFilter = new CastFilter<Slot, Slot>(slot => slot[Side.Right] != null, slot => slot[Side.Right]);
		}

		public void Get(ref List<Slot> result, int count, FieldAssistant field)
		{
			var caches = field.GetCachedItems<Juice>();
			if (caches != null && 0 < caches.Count)
			{
				_cacheBottomlist.Clear();
				_cacheSlideSlotlist.Clear();
				_bottomTargetFilter.Filtrate(ref _cacheBottomlist, caches);

				if (0 < _cacheBottomlist.Count)
				{
					Utils.RandomMigrate(result, _cacheBottomlist, count);
				}
				
				// The check compares the full result.Count, including anything already in the
				// list, with count. For example, with 2 slots in result and count 3, one side slot
				// is requested.
				if (result.Count < count)
				{
					// Both filters append into the same list, left neighbours first and then
					// right, built from the same bottom slots.
					_leftSlideFilter.Filtrate(ref _cacheSlideSlotlist, _cacheBottomlist);
					_rightSlideFilter.Filtrate(ref _cacheSlideSlotlist, _cacheBottomlist);
					Utils.RandomMigrate(result, _cacheSlideSlotlist, count - result.Count);
				}
			}
		}

		public void Destroy()
		{
			_cacheBottomlist.Clear();
			_cacheSlideSlotlist.Clear();

			_cacheBottomlist = null;
			_cacheSlideSlotlist = null;
			_leftSlideFilter = null;
			_rightSlideFilter = null;
			_bottomTargetFilter = null;
		}
	}
}
