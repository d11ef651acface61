/*
 * Routes a target request to the finder registered for a target ID and tops up any shortfall with
 * random chips. Finders are created once in the constructor. Get leaves the result unchanged for
 * an ID with no entry. Destroy releases every finder and drops the map, so the object cannot be
 * used afterwards.
 */
using System.Collections.Generic;
using Match3Engine.DragonRocketImpl.TargetFinding;

namespace Match3Engine.DragonRocketImpl
{
	public class DragonTargetFinder
	{
		/// <summary>
		/// Key -1 is the random-chip fallback used by Get. Keys 0 to 5 and 10 create berry finders
		/// bound to that same number, and keys 30 and 31 both use a lock finder.
		/// </summary>
		private Dictionary<int, IFinder<Slot>> _finderlist;

		public DragonTargetFinder()
		{
			_finderlist = new Dictionary<int, IFinder<Slot>>
			{
				{-1, new RandomChipFinder()},
				{0, new BerriFinder(0)},
				{1, new BerriFinder(1)},
				{2, new BerriFinder(2)},
				{3, new BerriFinder(3)},
				{4, new BerriFinder(4)},
				{5, new BerriFinder(5)},
				{6, new AcornFinder()},
				{8, new JuiceFinder()},
				{10, new BerriFinder(10)},
				{12, new GroundFinder()},
				{13, new BerriesBushFinder()},
				{15, new BaloonFinder()},
				{16, new HoneyFinder()},
				{18, new GrassFinder()},
				{21, new BombFinder(0)},
				{22, new BombFinder(1)},
				{23, new BombFinder(2)},
				{24, new BombFinder(3)},
				{25, new RainbowFinder()},
				{27, new BlockFinder()},
				{28, new StoneFinder()},
				{29, new LawnmowerFinder()},
				{30, new LockFinder()},
				{31, new LockFinder()},
				{39, new ColorBottleFinder()},
				{1001, new ColoredItemFinder()},
				{1003, new IceMushroomFinder()},
				{1006, new SantaHatFinder()},
				{1007, new SnowflakeFinder()},
				{1008, new ColorBallFinder()},
				{1009, new ToyBoxFinder()},
				{1013, new EasterEggFinder()},
				{1014, new PantherFinder()}
			};
		}

		/// <summary>
		/// result is not cleared here. The fallback is asked for count minus result.Count, so if
		/// count is 3 and the mapped finder leaves one slot, the random finder is asked for 2.
		/// </summary>
		public void Get(ref List<Slot> result, int targetID, int count, FieldAssistant field)
		{
			if (_finderlist.ContainsKey(targetID))
			{
				_finderlist[targetID].Get(ref result, count, field);
                
				if (result.Count < count)
				{
					_finderlist[-1].Get(ref result, (count - result.Count), field);
				}
			}
		}

		public void Destroy()
		{
			foreach (var kvf in _finderlist)
			{
				kvf.Value.Destroy();
			}
			_finderlist.Clear();
			_finderlist = null;
		}
	}
}
