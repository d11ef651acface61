/*
 * Declares the visitor side of board input: an IInputHandler passes each press to the active mode
 * through these methods, and the overload that runs is the one for the type of piece passed.
 * OnClick takes taps on 27 piece types; OnSwap takes swipes, with the swipe direction as a Side,
 * on 18.
 */
using Match3Engine;
using Match3Engine.Abilities;

namespace Core.InputModule.Handlers
{
    /// <summary>
    /// One input mode of the board (plain play, the hammer, an aimed rocket, locked input): what a
    /// tap or a swipe on each kind of board piece does in that mode.
    /// </summary>
    public interface IHandlerVisitor
    {
        /// <summary>
        /// Each implementing mode must supply every member, so a piece overload added here must
        /// also be added to every mode, LockInputHandlerVisitor included.
        /// </summary>
        void OnActivate();

        void OnDeactivate();

        /// <summary>
        /// Overloads bind at compile time to the argument's declared type, so a piece held as a
        /// more general type reaches that type's overload.
        /// </summary>
        void OnClick(Slot slot);

        void OnClick(Chip chip);

        void OnClick(RiddleBox box);

        void OnClick(ColoredItem coloredItem);

        void OnClick(Bomb bomb);

        void OnClick(Cap cap);

        void OnClick(Rainbow rainbow);

        void OnClick(SwapRocket rocket);

        void OnClick(Juice juice);

        void OnClick(LockAbility locker);

        void OnClick(HoneyAbility ability);

        void OnClick(BlockAbility block);

        void OnClick(Block block);

        void OnClick(Stone stone);

        void OnClick(ColorBottle bottle);

        void OnClick(Flowerbed flowerbed);

        void OnClick(Lawnmower lawnmower);

        void OnClick(BerriesBush bush);

        void OnClick(MultiBlock mBlock);

        void OnClick(Pumpkin pumpkin);

        void OnClick(IceAbility ability);

        void OnClick(ToyBox box);

        void OnClick(Snowflake snowflake);

        void OnClick(ColorBall ball);

        void OnClick(HeartBox box);

        void OnClick(Panther panther);

        void OnClick(PantherTargetAbility target);

        /// <summary>
        /// Rainbow, Pumpkin, IceAbility, ToyBox, Snowflake, ColorBall, HeartBox, Panther and
        /// PantherTargetAbility have no OnSwap overload.
        /// </summary>
        void OnSwap(Slot slot, Side swapSide);

        void OnSwap(Chip chip, Side swapSide);

        void OnSwap(RiddleBox box, Side swapSide);

        void OnSwap(ColoredItem coloredItem, Side swapSide);

        void OnSwap(Bomb bomb, Side swapSide);

        void OnSwap(Cap cap, Side swapSide);

        void OnSwap(SwapRocket rocket, Side swapSide);

        void OnSwap(Juice juice, Side swapSide);

        void OnSwap(LockAbility locker, Side swapSide);

        void OnSwap(HoneyAbility honey, Side swapSide);

        void OnSwap(BlockAbility block, Side swapSide);

        void OnSwap(Block block, Side swapSide);

        void OnSwap(Stone stone, Side swapSide);

        void OnSwap(ColorBottle bottle, Side swapSide);

        void OnSwap(Flowerbed flowerbed, Side swapSide);

        void OnSwap(Lawnmower lawnmower, Side swapSide);

        void OnSwap(BerriesBush bush, Side swapSide);

        void OnSwap(MultiBlock mBlock, Side swapSide);
    }
}
