/*
 * Each member of IHandlerVisitor has an empty body, so while this mode is active a press reaches
 * the visitor and stops there, without changing the board or any state of its own. GetInstance
 * builds the single instance on its first call and returns that same object on every later call.
 * Entering or leaving the mode runs nothing, so switching to it and back is free of side effects.
 */
using Match3Engine;
using Match3Engine.Abilities;

namespace Core.InputModule.Handlers
{
    /// <summary>
    /// The input mode while the board is locked: every tap and swipe is ignored. One shared
    /// instance is handed out by GetInstance.
    /// </summary>
    public class LockInputHandlerVisitor : IHandlerVisitor
    {
        /// <summary>
        /// Created on the first GetInstance call and kept afterwards; the class holds no other
        /// fields, so every caller shares identical behaviour.
        /// </summary>
        private static LockInputHandlerVisitor _instance;

        /// <summary>
        /// Private, so GetInstance is the only way to obtain an instance.
        /// </summary>
        private LockInputHandlerVisitor()
        {
        }

        public static LockInputHandlerVisitor GetInstance()
        {
            if (_instance == null)
            {
                _instance = new LockInputHandlerVisitor();
            }
            return _instance;
        }

        /// <summary>
        /// Empty, so entering the locked mode changes nothing by itself.
        /// </summary>
        public void OnActivate()
        {
        }

        /// <summary>
        /// Empty too, so leaving the locked mode has nothing to restore.
        /// </summary>
        public void OnDeactivate()
        {
        }

        /// <summary>
        /// Each OnClick overload, one per piece type declared in IHandlerVisitor, returns at once,
        /// so a tap on any piece does nothing.
        /// </summary>
        public void OnClick(Slot slot)
        {
        }

        public void OnClick(Chip chip)
        {
        }

        public void OnClick(RiddleBox box)
        {
        }

        public void OnClick(ColoredItem coloredItem)
        {
        }

        public void OnClick(Bomb bomb)
        {
        }

        public void OnClick(Cap cap)
        {
        }

        public void OnClick(Rainbow rainbow)
        {
        }

        public void OnClick(SwapRocket rocket)
        {
        }

        public void OnClick(Juice juice)
        {
        }

        public void OnClick(LockAbility locker)
        {
        }

        public void OnClick(HoneyAbility ability)
        {
        }

        public void OnClick(BlockAbility block)
        {
        }

        public void OnClick(Block block)
        {
        }

        public void OnClick(Stone stone)
        {
        }

        public void OnClick(ColorBottle bottle)
        {
        }

        public void OnClick(Flowerbed flowerbed)
        {
        }

        public void OnClick(Lawnmower lawnmower)
        {
        }

        public void OnClick(BerriesBush bush)
        {
        }

        public void OnClick(MultiBlock mBlock)
        {
        }

        /// <summary>
        /// Pieces that can only be tapped, such as Pumpkin and the types after it, are ignored the
        /// same way.
        /// </summary>
        public void OnClick(Pumpkin pumpkin)
        {
        }

        public void OnClick(IceAbility ability)
        {
        }

        public void OnClick(ToyBox box)
        {
        }

        public void OnClick(Snowflake snowflake)
        {
        }

        public void OnClick(ColorBall ball)
        {
        }

        public void OnClick(HeartBox box)
        {
        }

        public void OnClick(Panther panther)
        {
        }

        public void OnClick(PantherTargetAbility target)
        {
        }

        /// <summary>
        /// Each OnSwap overload ignores both the piece and its Side, so no swap begins and nothing
        /// on the board moves.
        /// </summary>
        public void OnSwap(Slot slot, Side swapSide)
        {
        }

        public void OnSwap(Chip chip, Side swapSide)
        {
        }

        public void OnSwap(RiddleBox box, Side swapSide)
        {
        }

        public void OnSwap(ColoredItem coloredItem, Side swapSide)
        {
        }

        public void OnSwap(Bomb bomb, Side swapSide)
        {
        }

        public void OnSwap(Cap cap, Side swapSide)
        {
        }

        public void OnSwap(SwapRocket rocket, Side swapSide)
        {
        }

        public void OnSwap(Juice juice, Side swapSide)
        {
        }

        public void OnSwap(LockAbility locker, Side swapSide)
        {
        }

        public void OnSwap(HoneyAbility honey, Side swapSide)
        {
        }

        public void OnSwap(BlockAbility block, Side swapSide)
        {
        }

        public void OnSwap(Block block, Side swapSide)
        {
        }

        public void OnSwap(Stone stone, Side swapSide)
        {
        }

        public void OnSwap(ColorBottle bottle, Side swapSide)
        {
        }

        public void OnSwap(Flowerbed flowerbed, Side swapSide)
        {
        }

        public void OnSwap(Lawnmower lawnmower, Side swapSide)
        {
        }

        public void OnSwap(BerriesBush bush, Side swapSide)
        {
        }

        /// <summary>
        /// A piece type added to IHandlerVisitor needs an empty member here too, or this class
        /// stops compiling.
        /// </summary>
        public void OnSwap(MultiBlock mBlock, Side swapSide)
        {
        }
    }
}
