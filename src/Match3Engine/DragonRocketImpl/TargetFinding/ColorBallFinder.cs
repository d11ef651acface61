/*
 * Gathers the slots of ColorBall items that sit in a parentSlot and hands them to result through
 * RandomMigrate with the requested count.
 */
using System;
using System.Collections.Generic;
using Match3Engine.Core.Filtering;

namespace Match3Engine.DragonRocketImpl.TargetFinding
{
	public class ColorBallFinder : IFinder<Slot>
	{
		private List<Slot>                        _cacheItemlist;
		private CastFilter<ColorBall, Slot> _itemTargetFilter;

		public ColorBallFinder()
		{
			_cacheItemlist = new List<Slot>();
			_itemTargetFilter = new CastFilter<ColorBall, Slot>(item => item.parentSlot != null, item => item.parentSlot.slot);
		}

		/// <summary>
		/// Does nothing when the field has no cached ColorBall list or the list is empty, which
		/// leaves result untouched. The cache is cleared first so slots from an earlier call are
		/// not carried over.
		/// </summary>
		public void Get(ref List<Slot> result, int count, FieldAssistant field)
		{
			List<ColorBall> itemList = field.GetCachedItems<ColorBall>();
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
