/*
 * Gathers the slots that carry a PantherTargetAbility and moves up to count of them, picked at
 * random, into the caller's result list. The cache list is reused from call to call and released
 * by Destroy, so Get must not be called after Destroy.
 */
using System.Collections.Generic;
using Match3Engine.Abilities;

namespace Match3Engine.DragonRocketImpl.TargetFinding
{
    /// <summary>
    /// Targets the cells the cat must still reach, found by their target marks.
    /// </summary>
    public class PantherFinder : IFinder<Slot>
    {
        private List<Slot> _cacheItemlist;

        public PantherFinder()
        {
            _cacheItemlist = new List<Slot>();
        }

        public void Get(ref List<Slot> result, int count, FieldAssistant field)
        {
            _cacheItemlist.Clear();
            foreach (Slot slot in field.allSlots)
            {
                if (slot.GetAbility<PantherTargetAbility>() != null)
                {
                    _cacheItemlist.Add(slot);
                }
            }
            if (0 < _cacheItemlist.Count)
            {
                // Called only when a target was found; otherwise result is left unchanged.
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
