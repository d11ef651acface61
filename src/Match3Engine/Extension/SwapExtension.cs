using Match3Engine.Core.Ability;

namespace Match3Engine.Extension
{
    /// <summary>
    /// Gathers the guard checks that are repeated wherever a swap is attempted.
    /// Each SwapUnlocked method combines all the guards an object needs before it may take part in a swap.
    /// </summary>
    public static class SwapExtension
    {
        /// <summary>
        /// The chip allows permission to exchange
        /// </summary>
        public static bool SwapUnlocked(this Chip chip)
        {
            // All four flags must be clear. An ongoing swap, a move, a lock or a running swap
            // animation each blocks the swap.
            return !chip.swapping && !chip.move && !chip.LockSwap && !chip.swappingAnim;
        }

        /// <summary>
        /// The slot allows permission to exchange
        /// </summary>
        public static bool SwapUnlocked(this Slot slot)
        {
            // Because of short-circuiting, SessionAssistant.IsSlotLocked is called only when the
            // slot's own three flags are all clear.
            return !slot.locked && !slot.LockSwap && !slot.waitChip && !SessionAssistant.IsSlotLocked(slot, false);
        }

        /// <summary>
        /// The ability allows permission to exchange
        /// </summary>
        public static bool SwapUnlocked(this IAbility ability)
        {
            return !ability.LockSwap;
        }
    }
}
