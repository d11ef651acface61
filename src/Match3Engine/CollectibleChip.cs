/*
 * Chip that calls its subclass's DoCollect once. This happens on the first Update in which gravity
 * is unlocked, no swap animation runs, the chip sits exactly on its slot position, and that slot
 * has a collector. DoExplode always reports success without further action.
 */
using UnityEngine;

namespace Match3Engine
{
    using Match3Engine.Core.Ability.Interact;
    
    public abstract class CollectibleChip : Chip
    {
        private bool _collecting = false;
        
        protected abstract void DoCollect();
        
        protected override void Update()
        {
            base.Update();

            if (!LockGravity && parentSlot && transform.position == parentSlot.transform.position && !swappingAnim && parentSlot.slot && parentSlot.slot.GetCollector() && !_collecting)
            {
                // The flag is set before the call and never cleared in this class, so later frames
                // skip the check.
                _collecting = true;
                DoCollect();
            }
        }

        protected override bool DoExplode(Explosion type)
        {
            return true;
        }
    }
}
