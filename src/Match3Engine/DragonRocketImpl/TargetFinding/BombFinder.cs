/*
 * Gathers the slots of bombs of one radius and hands them to result through RandomMigrate with the
 * requested count. The list and filter are reused on each Get until Destroy nulls them.
 */
using System;
using System.Collections.Generic;
using Match3Engine.Core.Filtering;

namespace Match3Engine.DragonRocketImpl.TargetFinding
{
	public class BombFinder : IFinder<Slot>
	{
		private List<Slot>                _cacheBomblist;
		private CastFilter<Bomb, Slot> _bombTargetFilter;

		public BombFinder(int radius)
		{
			_cacheBomblist    = new List<Slot>();
			// The radius is captured once here, so a finder only matches bombs of that exact
			// Radius; bombs that are being destroyed or have no parentSlot are skipped.
			_bombTargetFilter = new CastFilter<Bomb, Slot>(bomb => bomb.Radius == radius && bomb.parentSlot != null && !bomb.IsDestroing, bomb => bomb.parentSlot.slot);
		}

		public void Get(ref List<Slot> result, int count, FieldAssistant field)
		{
			List<Bomb> itemList = field.GetCachedItems<Bomb>();
			if (itemList != null && 0 < itemList.Count)
			{
				_cacheBomblist.Clear();
				_bombTargetFilter.Filtrate(ref _cacheBomblist, itemList);
				result.RandomMigrate(_cacheBomblist, count);
			}
		}

		public void Destroy()
		{
			_cacheBomblist.Clear();
			_cacheBomblist    = null;
			_bombTargetFilter = null;
		}
	}
}
