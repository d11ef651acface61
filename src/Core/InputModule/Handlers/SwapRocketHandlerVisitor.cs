/*
 * Handles input while a swap rocket is selected. A click on any board item is reduced to the slot
 * that item occupies, and that slot's row or column relative to the rocket picks the direction the
 * rocket fires. ControlAssistant holds one visitor at a time and calls OnActivate and OnDeactivate
 * when it switches. This class is a reused singleton whose selected rocket is replaced by
 * GetInstance, so GetInstance must run before SetVisitor activates it. Most click and swipe paths
 * end by handing control back to DefaultHandlerVisitor.
 */
using UnityEngine;
using Match3Engine;
using Match3Engine.Extension;

namespace Core.InputModule.Handlers
{
    public class SwapRocketHandlerVisitor : IHandlerVisitor
    {
        /// <summary>
        /// The rocket currently highlighted. It is set by GetInstance or by clicking another
        /// rocket, and cleared in OnDeactivate.
        /// </summary>
        private SwapRocket _selectedRocket;
        /// <summary>
        /// The single shared instance, created lazily on the first GetInstance call and reused
        /// after that.
        /// </summary>
        private static SwapRocketHandlerVisitor _instance;

        private SwapRocketHandlerVisitor(SwapRocket selectedRocket)
        {
            this._selectedRocket = selectedRocket;
        }

        /// <summary>
        /// Reuses the one instance and only swaps in the new rocket. The selection highlight is not
        /// shown here; that waits until ControlAssistant.SetVisitor calls OnActivate.
        /// </summary>
        public static SwapRocketHandlerVisitor GetInstance(SwapRocket selectedRocket)
        {
            if (_instance == null)
            {
                _instance = new SwapRocketHandlerVisitor(selectedRocket);
            }
            else
            {
                _instance._selectedRocket = selectedRocket;
            }

            return _instance;
        }

        #region IHandlerVisitor implementation

        /// <summary>
        /// Reads _selectedRocket, so GetInstance must already have stored a rocket before this
        /// visitor is activated.
        /// </summary>
        public void OnActivate()
        {
            _selectedRocket.parentSlot.slot.ShowSelection();
            AudioAssistant.Shot("TapTiles");
        }

        /// <summary>
        /// Hides the highlight first and then drops the reference. After that, a stray
        /// OnClick(Slot) fails its rocket check and does nothing.
        /// </summary>
        public void OnDeactivate()
        {
            _selectedRocket.parentSlot.slot.HideSelection();
            _selectedRocket = null;
        }

        public void OnClick(Slot slot)
        {
            // Unity's implicit bool on the rocket is false both when the field was cleared and
            // when the rocket's object has been destroyed. If the rocket or its slot is
            // swap-locked, nothing happens and this visitor stays active, keeping the selection.
            if (_selectedRocket && _selectedRocket.SwapUnlocked() &&
                _selectedRocket.parentSlot.slot.SwapUnlocked())
            {
                // For example, with the rocket at (3,5), a click on (3,1) shares the column and
                // yields Bottom, while a click on (6,2) shares neither row nor column and yields
                // Null.
                Side swapSide = GetSwapSide(slot, _selectedRocket);

                if (swapSide != Side.Null)
                {
                    _selectedRocket.Activate(swapSide);
                }
                else
                {
                    // An off-axis click does not fire the rocket; it only plays a poke effect at
                    // the clicked slot.
                    SessionAssistant.main.Pool.Pop("PokeEffect", new Match3Engine.ObjectPool.AutoPushParticleEffect.Memento
                        {
                            position = slot.transform.position,
                            rotation = Quaternion.identity
                        });
                }

                // The selection ends whether or not the rocket fired, because SetVisitor
                // deactivates this visitor and clears the highlight.
                ControlAssistant.main.SetVisitor(DefaultHandlerVisitor.GetInstance());
            }
        }

        #region Visit Chip

        /// <summary>
        /// Every item that sits in a slot is reduced to that slot and handled like a slot click.
        /// Cap, Rainbow and Juice reach it through GetChip(), board blocks through their own slot
        /// field, and abilities through grid coordinates.
        /// </summary>
        public void OnClick(Chip chip)
        {
            OnClick(chip.parentSlot.slot);
        }

        #endregion

        #region Visit RiddleBox

        public void OnClick(RiddleBox box)
        {
            OnClick(box.parentSlot.slot);
        }

        #endregion

        #region Visit ColoredItem

        public void OnClick(ColoredItem coloredItem)
        {
            OnClick(coloredItem.parentSlot.slot);
        }

        #endregion

        #region Visit Bomb

        public void OnClick(Bomb bomb)
        {
            OnClick(bomb.parentSlot.slot);
        }

        #endregion

        #region Visit Cap

        public void OnClick(Cap cap)
        {
            OnClick(cap.GetChip().parentSlot.slot);
        }

        #endregion

        #region Visit Rainbow

        public void OnClick(Rainbow rainbow)
        {
            OnClick(rainbow.GetChip().parentSlot.slot);
        }

        #endregion

        #region Visit Juice

        public void OnClick(Juice juice)
        {
            OnClick(juice.GetChip().parentSlot.slot);
        }

        #endregion

        #region Visit SwapRocket

        public void OnClick(SwapRocket rocket)
        {
            // Clicking a different, swappable rocket moves the selection to it. Clicking the same
            // rocket again, or a rocket that is locked, cancels and returns to the default
            // visitor.
            if (_selectedRocket != rocket && rocket.SwapUnlocked() &&
                rocket.parentSlot.slot.SwapUnlocked())
            {
                // The old highlight is hidden before the field is reassigned; otherwise it would
                // stay lit on the previous rocket.
                _selectedRocket.parentSlot.slot.HideSelection();
                _selectedRocket = rocket;
                _selectedRocket.parentSlot.slot.ShowSelection();
                AudioAssistant.Shot("TapTiles");
            }
            else
            {
                ControlAssistant.main.SetVisitor(DefaultHandlerVisitor.GetInstance());
            }
        }

        #endregion

        #region Visit LockAbility

        /// <summary>
        /// Abilities carry only X and Y, so the slot is looked up on the field and handled as a
        /// slot click.
        /// </summary>
        public void OnClick(Match3Engine.Abilities.LockAbility locker)
        {
            Slot slot = FieldAssistant.main.GetSlot(locker.X, locker.Y);
            OnClick(slot);
        }

        #endregion

        #region Visit HoneyAbility

        public void OnClick(Match3Engine.Abilities.HoneyAbility honey)
        {
            Slot slot = FieldAssistant.main.GetSlot(honey.X, honey.Y);
            OnClick(slot);
        }

        #endregion

        #region Visit BlockAbility

        public void OnClick(Match3Engine.Abilities.BlockAbility block)
        {
            Slot slot = FieldAssistant.main.GetSlot(block.X, block.Y);
            OnClick(slot);
        }

        #endregion


        #region Visit Block

        public void OnClick(Block block)
        {
            OnClick(block.slot);
        }

        #endregion

        #region Visit Stone

        public void OnClick(Stone stone)
        {
            OnClick(stone.slot);
        }

        #endregion

        #region Visit ColorBottle

        public void OnClick(ColorBottle bottle)
        {
            OnClick(bottle.slot);
        }

        #endregion

        #region Visit Flowerbed

        public void OnClick(Flowerbed flowerbed)
        {
            OnClick(flowerbed.slot);
        }

        #endregion

        #region Visit Lawnmower

        public void OnClick(Lawnmower lawnmower)
        {
            OnClick(lawnmower.parentSlot.slot);
        }

        #endregion

        #region Visit BerriesBush

        public void OnClick(BerriesBush bush)
        {
            OnClick(bush.slot);
        }

        #endregion

        #region Visit MultiBlock

        public void OnClick(MultiBlock mBlock)
        {
            OnClick(mBlock.slot);
        }

        #endregion

        #region Visit Pumpkin

        public void OnClick(Pumpkin pumpkin)
        {
            Slot slot = FieldAssistant.main.GetSlot(pumpkin.X, pumpkin.Y);
            OnClick(slot);
        }

        #endregion

        #region Visit IceAbility

        public void OnClick(Match3Engine.Abilities.IceAbility ability)
        {
            Slot slot = FieldAssistant.main.GetSlot(ability.X, ability.Y);
            OnClick(slot);
        }

        #endregion

        #region Visit ToyBox

        public void OnClick(ToyBox box)
        {
            OnClick(box.parentSlot.slot);
        }

        #endregion

        #region Visit Snow
        public void OnClick(Snowflake snowflake)
        {
            OnClick(snowflake.parentSlot.slot);
        }
        #endregion

        #region Visit ColorBall
        public void OnClick(ColorBall ball)
        {
            OnClick(ball.parentSlot.slot);
        }
        #endregion

        #region Visit HeartBox
        public void OnClick(HeartBox box)
        {
            OnClick(box.parentSlot.slot);
        }
        #endregion

        #region Visit PantherLogic

        public void OnClick(Panther panther)
        {
            OnClick(panther.parentSlot.slot);
        }

        #endregion

        #region Visit PantherTargetAbility

        public void OnClick(Match3Engine.Abilities.PantherTargetAbility target)
        {
            Slot slot = FieldAssistant.main.GetSlot(target.X, target.Y);
            OnClick(slot);
        }

        #endregion

        /// <summary>
        /// Swipes on a bare slot are ignored, and the rocket stays selected.
        /// </summary>
        public void OnSwap(Slot slot, Side swapSide)
        {
        }

        #region Visit Chip

        /// <summary>
        /// Swiping a plain chip performs an ordinary chip swap instead of firing, but only when the
        /// chip sits in a slot; the selection then ends.
        /// </summary>
        public void OnSwap(Chip chip, Side swapSide)
        {
            if (chip.parentSlot)
            {
                AnimationAssistant.main.SwapChipTo(chip, swapSide);
                ControlAssistant.main.SetVisitor(DefaultHandlerVisitor.GetInstance());
            }
        }

        #endregion

        #region Visit RiddleBox

        /// <summary>
        /// Swipes on this item, and on each kind below with an empty body, are ignored, and the
        /// selected rocket stays selected.
        /// </summary>
        public void OnSwap(RiddleBox box, Side swapSide)
        {
        }

        #endregion

        #region Visit ColoredItem

        public void OnSwap(ColoredItem coloredItem, Side swapSide)
        {
        }

        #endregion

        #region Visit Cap

        public void OnSwap(Cap cap, Side swapSide)
        {
        }

        #endregion

        #region Visit Bomb

        public void OnSwap(Bomb bomb, Side swapSide)
        {
        }

        #endregion

        #region Visit Juice

        public void OnSwap(Juice juice, Side swapSide)
        {
        }

        #endregion

        #region Visit SwapRocket

        /// <summary>
        /// Fires the swiped rocket, which may differ from the selected one, in the swipe direction,
        /// then ends the selection.
        /// </summary>
        public void OnSwap(SwapRocket swapRocket, Side swapSide)
        {
            swapRocket.Activate(swapSide);
            ControlAssistant.main.SetVisitor(DefaultHandlerVisitor.GetInstance());
        }

        #endregion

        #region Visit LockAbility

        public void OnSwap(Match3Engine.Abilities.LockAbility locker, Side swapSide)
        {
        }

        #endregion

        #region Visit HoneyAbility

        public void OnSwap(Match3Engine.Abilities.HoneyAbility honey, Side swapSide)
        {
        }

        #endregion

        #region Visit BlockAbility

        public void OnSwap(Match3Engine.Abilities.BlockAbility block, Side swapSide)
        {
        }

        #endregion


        #region Visit Block

        public void OnSwap(Block block, Side swapSide)
        {
        }

        #endregion

        #region Visit Stone

        public void OnSwap(Stone stone, Side swapSide)
        {
        }

        #endregion

        #region Visit ColorBottle

        public void OnSwap(ColorBottle bottle, Side swapSide)
        {
        }

        #endregion

        #region Visit Flowerbed

        public void OnSwap(Flowerbed flowerbed, Side swapSide)
        {
        }

        #endregion

        #region Visit Lawnmower

        public void OnSwap(Lawnmower lawnmower, Side swapSide)
        {
        }

        #endregion

        #region Visit BerriesBush

        public void OnSwap(BerriesBush bush, Side swapSide)
        {
        }

        #endregion

        #region Visit MultiBlock

        public void OnSwap(MultiBlock mBlock, Side swapSide)
        {
        }

        #endregion

        #endregion

        /// <summary>
        /// Returns Left or Right when the target shares the rocket's row, and Bottom or Top when it
        /// shares its column; Top means a larger y. A target in the rocket's own slot matches the
        /// row test with x not less, so it yields Right. Any other target yields Null.
        /// </summary>
        private Side GetSwapSide(Slot targetSlot, SwapRocket rocket)
        {
            if (targetSlot.y == rocket.parentSlot.slot.y)
            {
                return targetSlot.x < rocket.parentSlot.slot.x ? Side.Left : Side.Right;
            }

            if (targetSlot.x == rocket.parentSlot.slot.x)
            {
                return targetSlot.y < rocket.parentSlot.slot.y ? Side.Bottom : Side.Top;
            }

            return Side.Null;
        }
    }
}
