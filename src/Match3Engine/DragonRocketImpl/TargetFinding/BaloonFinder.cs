/*
 * Gathers the slots of Lizard items on the field and hands them to result through RandomMigrate
 * with the requested count. The list and filter are built once and reused by every Get; after
 * Destroy nulls them, Get would fail.
 */
using System;
using System.Collections.Generic;
using Match3Engine.Core.Filtering;

namespace Match3Engine.DragonRocketImpl.TargetFinding
{
	public class BaloonFinder : IFinder<Slot>
	{
		private List<Slot>                           _cacheLizardlist;
		private CastFilter<Lizard, Slot> _lizardTargetFilter;

		public BaloonFinder()
		{
			_cacheLizardlist = new List<Slot>();
			// Lizards whose chip has no parentSlot are skipped; each remaining one maps to that
			// parent's slot.
			_lizardTargetFilter = new CastFilter<Lizard, Slot>(lizard => lizard.GetChip().parentSlot != null, lizard => lizard.GetChip().parentSlot.slot);
		}

		public void Get(ref List<Slot> result, int count, FieldAssistant field)
		{
			List<Lizard> lizardItems = field.GetCachedItems<Lizard>();
			if (lizardItems != null && 0 < lizardItems.Count)
			{
				_cacheLizardlist.Clear();
				_lizardTargetFilter.Filtrate(ref _cacheLizardlist, lizardItems);
				result.RandomMigrate(_cacheLizardlist, count);
			}
		}

		public void Destroy()
		{
			_cacheLizardlist.Clear();
			_cacheLizardlist  = null;
			_lizardTargetFilter = null;
		}
	}
}
