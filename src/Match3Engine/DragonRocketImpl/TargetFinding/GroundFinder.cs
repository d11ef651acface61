/*
 * Gathers the slots of cached ground composites that have a parent slot and hands them with the
 * requested count to Utils.RandomMigrate to fill result.
 */
using System.Collections.Generic;
using Match3Engine.Core.Filtering;

namespace Match3Engine.DragonRocketImpl.TargetFinding
{
	public class GroundFinder : IFinder<Slot>
	{
		private List<Slot> _cacheGroundlist;
		private CastFilter<GroundComposite, Slot> _groundFilter;

		public GroundFinder()
		{
			_cacheGroundlist = new List<Slot>();
			_groundFilter = new CastFilter<GroundComposite, Slot>(ground => ground.parentSlot != null, ground => ground.parentSlot.slot);
		}

		public void Get(ref List<Slot> result, int count, FieldAssistant field)
		{
			var caches = field.GetCachedItems<GroundComposite>();
			// A null or empty ground cache leaves result untouched. Otherwise the reused buffer is
			// cleared before filtering.
			if (caches != null && 0 < caches.Count)
			{
				_cacheGroundlist.Clear();
				_groundFilter.Filtrate(ref _cacheGroundlist, caches);
				Utils.RandomMigrate(result, _cacheGroundlist, count);
			}
		}

		public void Destroy()
		{
			_cacheGroundlist.Clear();
			_cacheGroundlist = null;
			_groundFilter = null;
		}
	}
}
