/*
 * Gathers the slots of cached berry bushes that have a slot and hands them with the requested
 * count to Utils.RandomMigrate to fill result.
 */
using System.Collections.Generic;
using Match3Engine.Core.Filtering;

namespace Match3Engine.DragonRocketImpl.TargetFinding
{
	public class BerriesBushFinder : IFinder<Slot>
	{
		private List<Slot> _cacheItemlist;
		private CastFilter<BerriesBush, Slot> _bushFilter;

		public BerriesBushFinder()
		{
			_cacheItemlist = new List<Slot>();
			_bushFilter = new CastFilter<BerriesBush, Slot>(bush => bush.slot != null, bush => bush.slot);
		}

		public void Get(ref List<Slot> result, int count, FieldAssistant field)
		{
			var caches = field.GetCachedItems<BerriesBush>();
			// A null or empty bush cache leaves result untouched. Otherwise the reused buffer is
			// cleared before filtering.
			if (caches != null && 0 < caches.Count)
			{
				_cacheItemlist.Clear();
				_bushFilter.Filtrate(ref _cacheItemlist, caches);
				Utils.RandomMigrate<Slot>(result, _cacheItemlist, count);
			}
		}

		public void Destroy()
		{
			_cacheItemlist.Clear();
			_cacheItemlist = null;
			_bushFilter = null;
		}
	}
}
