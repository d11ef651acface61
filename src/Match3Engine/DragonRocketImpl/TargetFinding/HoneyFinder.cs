/*
 * Collects slots for HoneyAbility items by their position rather than through a filter, then hands
 * them to result through RandomMigrate with the requested count.
 */
using System;
using System.Collections.Generic;
using Match3Engine.Abilities;
using Match3Engine.Core.Filtering;

namespace Match3Engine.DragonRocketImpl.TargetFinding
{
	public class HoneyFinder : IFinder<Slot>
	{
		private List<Slot> _cacheItemlist;

		public HoneyFinder()
		{
			_cacheItemlist = new List<Slot>();
		}

		public void Get(ref List<Slot> result, int count, FieldAssistant field)
		{
			List<HoneyAbility> itemList = field.GetCachedItems<HoneyAbility>();
			if (itemList != null && 0 < itemList.Count)
			{
				_cacheItemlist.Clear();
				for (var i = 0; i < itemList.Count; i++)
				{
					HoneyAbility ability = itemList[i];
					// Abilities whose GetRoot returns null are skipped; for the rest, the slot is
					// looked up on the field by their X and Y.
					if (ability.GetRoot() != null)
					{
						_cacheItemlist.Add(field.GetSlot(ability.X, ability.Y));
					}
				}
				result.RandomMigrate(_cacheItemlist, count);
			}
		}

		public void Destroy()
		{
			_cacheItemlist.Clear();
			_cacheItemlist = null;
		}
	}
}
