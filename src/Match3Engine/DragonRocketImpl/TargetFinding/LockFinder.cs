/*
 * Gathers the slots that Lock items sit on and hands them to result through RandomMigrate with the
 * requested count.
 */
using System;
using System.Collections.Generic;
using Match3Engine.Core.Filtering;

namespace Match3Engine.DragonRocketImpl.TargetFinding
{
	public class LockFinder : IFinder<Slot>
	{
		private List<Slot>                  _cacheItemlist;
		private CastFilter<Lock, Slot> _itemTargetFilter;

		public LockFinder()
		{
			_cacheItemlist = new List<Slot>();
			// Locks hold their slot directly, so a Lock with a null slot is simply left out of the
			// candidates.
			_itemTargetFilter = new CastFilter<Lock, Slot>(locker => locker.slot != null, locker => locker.slot);
		}

		public void Get(ref List<Slot> result, int count, FieldAssistant field)
		{
			List<Lock> chipItems = field.GetCachedItems<Lock>();
			if (chipItems != null && 0 < chipItems.Count)
			{
				_cacheItemlist.Clear();
				_itemTargetFilter.Filtrate(ref _cacheItemlist, chipItems);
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
