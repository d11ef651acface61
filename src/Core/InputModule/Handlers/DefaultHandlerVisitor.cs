/*
 * Handles taps and swipes on board pieces, keeping at most one selected slot between calls. With
 * nothing selected, a tap on an obstacle, locked or special piece only plays a tap animation,
 * sound or pooled particle effect at that piece. With a slot selected, most overloads pass the
 * piece's slot to OnClick(Slot), so the tap counts as a second pick. OnClick(Slot) then selects,
 * moves the selection, clears it, or, when the two slots are neighbours, calls OnSwap(Chip, Side),
 * which clears the selection and asks AnimationAssistant to swap. One shared instance comes from
 * GetInstance, and OnDeactivate clears any selection.
 */
using Match3Engine;
using Match3Engine.Abilities;
using Match3Engine.Extension;
using Match3Engine.ObjectPool;
using UnityEngine;

namespace Core.InputModule.Handlers {
    public class DefaultHandlerVisitor : IHandlerVisitor {
        /// <summary>
        /// Slot whose highlight is showing, or null. Each place that replaces or clears it calls
        /// HideSelection on the old slot first, so only one slot is ever highlighted.
        /// </summary>
        private Slot _selectedSlot;

        /// <summary>
        /// Created on the first GetInstance call. The constructor is private, so every caller
        /// shares this one object and its selection.
        /// </summary>
        private static DefaultHandlerVisitor _instance;

        private DefaultHandlerVisitor() {
            _selectedSlot = null;
        }
        
        public static DefaultHandlerVisitor GetInstance() {
            if (_instance == null) {
                _instance = new DefaultHandlerVisitor();
            }
            return _instance;
        }

        /// <summary>
        /// Nothing to set up: the selection is null after construction and is cleared again by
        /// OnDeactivate.
        /// </summary>
        public void OnActivate() {
        }

        public void OnDeactivate() {
            DeselectSelectedSlot();
        }

        public void OnClick(Slot slot) {
            // Each branch below ends with the selection set to a selectable slot or cleared.
            if (_selectedSlot) {
                // Tapping the selected slot again cancels the pick: the chip squashes, returns to
                // its idle animation and the highlight is removed.
                if (_selectedSlot == slot) {
                    Chip chip = _selectedSlot.GetChip ();
                    if (chip != null) {
                        chip.animController.PlayAnimation("ChipTapSquash", false);
                        chip.animations.PlayIdleAnimation(chip.animController, true);
                    }

                    DeselectSelectedSlot();
                } else if (_selectedSlot.SwapUnlocked() && _selectedSlot.GetChip() && _selectedSlot.GetChip().SwapUnlocked()) {
                    // Side.Null here means the tapped slot is not one of the four direct
                    // neighbours of the selected chip.
                    Side swapSide = GetSwapSide(slot, _selectedSlot.GetChip());
                    if (swapSide != Side.Null) {
                        OnSwap(_selectedSlot.GetChip(), swapSide);
                        DeselectSelectedSlot();
                    } else if (slot.SwapUnlocked() && slot.GetChip() && slot.GetChip().SwapUnlocked()) {
                        _selectedSlot.HideSelection();
                        _selectedSlot = slot;
                        _selectedSlot.ShowSelection();
                        AudioAssistant.Shot("TapTiles");
                    } else {
                        DeselectSelectedSlot();
                    }
                } else if (slot.SwapUnlocked() && slot.GetChip() && slot.GetChip().SwapUnlocked()) {
                    _selectedSlot.HideSelection();
                    _selectedSlot = slot;
                    _selectedSlot.ShowSelection();
                    AudioAssistant.Shot("TapTiles");
                } else {
                    DeselectSelectedSlot();
                }
            } else if (slot.SwapUnlocked() && slot.GetChip() && slot.GetChip().SwapUnlocked()) {
                _selectedSlot = slot;
                _selectedSlot.ShowSelection();
                AudioAssistant.Shot("TapTiles");
            }
        }

        public void OnClick(Chip chip) {
            // Routes chip taps through the slot logic so that tapping a chip and tapping its slot
            // behave the same.
            OnClick(chip.parentSlot.slot);
        }

        public void OnClick(RiddleBox box) {
            // Same pattern as the obstacle overloads below: with no selection the tap is cosmetic,
            // and with one the piece's slot acts as the second pick.
            if (_selectedSlot == null) {
                SessionAssistant.main.Pool.Pop("PokeEffect",
                    new AutoPushParticleEffect.Memento() {
                        position = box.transform.position,
                        rotation = Quaternion.identity,
                    });
            } else {
                OnClick(box.parentSlot.slot);
            }
        }

        public void OnClick(ColoredItem coloredItem) {
            if (_selectedSlot == null) {
                coloredItem.animController.PlayAnimation("ChipTapSquash", false);
            } else {
                OnClick(coloredItem.parentSlot.slot);
            }
        }

        public void OnClick(SwapRocket rocket) {
            // Both the rocket and its slot must be swap-unlocked. ControlAssistant then switches
            // input to a visitor bound to this rocket, whatever the current selection.
            if (rocket.SwapUnlocked() && rocket.parentSlot.slot.SwapUnlocked()) {
                ControlAssistant.main.SetVisitor(SwapRocketHandlerVisitor.GetInstance(rocket));
            }
        }

        public void OnClick(Bomb bomb) {
            // The first tap selects the bomb's slot through OnClick(Slot). A second tap on that
            // same slot detonates it, but only while no matching or animation is running (both
            // counters at or below zero). Otherwise it just squashes. Both cases end with the
            // selection cleared.
            if (_selectedSlot == bomb.parentSlot.slot) {
                if (SessionAssistant.main.matching <= 0 && SessionAssistant.main.animate <= 0) {
                    // One move is spent before the explosion starts.
                    SessionAssistant.MovesCount--;
                    bomb.Explode();
                } else {
                    bomb.animController.PlayAnimation("ChipTapSquash", false);
                }

                DeselectSelectedSlot();
            } else {
                OnClick(bomb.parentSlot.slot);
            }
        }

        public void OnClick(Juice juice) {
            // The tap is forwarded to the chip overload, which forwards again to its slot.
            if (_selectedSlot == null) {
                juice.GetChip().animController.PlayAnimation("ChipTapSquash", false);
            } else {
                OnClick(juice.GetChip());
            }
        }

        public void OnClick(Rainbow rainbow) {
            // Unlike the overloads around it, this forwards even with nothing selected, so a
            // rainbow is picked like a plain chip.
            OnClick(rainbow.GetChip());
        }

        public void OnClick(Cap cap) {
            if (_selectedSlot == null) {
                cap.GetChip().animController.PlayAnimation("ChipTapSquash", false);
            } else {
                OnClick(cap.GetChip());
            }
        }

        public void OnClick(LockAbility locker) {
            if (_selectedSlot == null) {
                AudioAssistant.Shot("TapTiedTiles");
                locker.AnimationController.PlayAnimation("ChipTapSquash", false);
            } else {
                // Grid abilities carry X and Y instead of a parent slot, so the slot is looked up
                // on the field by those coordinates.
                var slot = FieldAssistant.main.GetSlot(locker.X, locker.Y);
                OnClick(slot);
            }
        }

        public void OnClick(HoneyAbility ability) {
            if (_selectedSlot == null) {
                AudioAssistant.Shot("TapJellyTiles");
                SessionAssistant.main.Pool.Pop("HoneyTap", new AutoPushParticleEffect.Memento() {
                    position = ability.transform.position,
                    rotation = Quaternion.identity,
                });
            } else {
                var slot = FieldAssistant.main.GetSlot(ability.X, ability.Y);
                OnClick(slot);
            }
        }

        public void OnClick(Stone stone) {
            if (_selectedSlot == null) {
                AudioAssistant.Shot("TapStoneTiles");
                SessionAssistant.main.Pool.Pop("StoneTap", new AutoPushParticleEffect.Memento() {
                    position = stone.transform.position,
                    rotation = Quaternion.identity,
                });
            } else {
                OnClick(stone.slot);
            }
        }

        public void OnClick(ColorBottle bottle) {
            if (_selectedSlot == null) {
                SessionAssistant.main.Pool.Pop("StarTap", new AutoPushParticleEffect.Memento() {
                    position = bottle.transform.position,
                    rotation = Quaternion.identity,
                });
            } else {
                OnClick(bottle.slot);
            }
        }

        public void OnClick(Flowerbed flowerbed) {
            if (_selectedSlot == null) {
                // Only WoodLeft gets its own effect. ActiveRopes and every other type show the
                // same poke effect.
                if (flowerbed.typeFlowerbed == Flowerbed.TypeFlowerBed.ActiveRopes) {
                    SessionAssistant.main.Pool.Pop("PokeEffect", new AutoPushParticleEffect.Memento() {
                        position = flowerbed.transform.position,
                        rotation = Quaternion.identity,
                    });
                } else if (flowerbed.typeFlowerbed == Flowerbed.TypeFlowerBed.WoodLeft) {
                    SessionAssistant.main.Pool.Pop("WoodTap", new AutoPushParticleEffect.Memento() {
                        position = flowerbed.transform.position,
                        rotation = Quaternion.identity,
                    });
                } else {
                    SessionAssistant.main.Pool.Pop("PokeEffect", new AutoPushParticleEffect.Memento() {
                        position = flowerbed.transform.position,
                        rotation = Quaternion.identity,
                    });
                }
            } else {
                OnClick(flowerbed.slot);
            }
        }

        public void OnClick(Lawnmower lawnmower) {
            if (_selectedSlot == null) {
                SessionAssistant.main.Pool.Pop("PokeEffect", new AutoPushParticleEffect.Memento() {
                    position = lawnmower.transform.position,
                    rotation = Quaternion.identity,
                });
            } else {
                OnClick(lawnmower.parentSlot.slot);
            }
        }

        public void OnClick(BerriesBush bush) {
            if (_selectedSlot == null) {
                SessionAssistant.main.Pool.Pop("PokeEffect", new AutoPushParticleEffect.Memento() {
                    position = bush.transform.position,
                    rotation = Quaternion.identity,
                });
            } else {
                OnClick(bush.slot);
            }
        }

        public void OnClick(MultiBlock mBlock) {
            if (_selectedSlot == null) {
                SessionAssistant.main.Pool.Pop("WallTap", new AutoPushParticleEffect.Memento() {
                    position = mBlock.transform.position,
                    rotation = Quaternion.identity,
                });
            } else {
                OnClick(mBlock.slot);
            }
        }

        public void OnClick(Block block) {
            if (_selectedSlot == null) {
                SessionAssistant.main.Pool.Pop("WoodTap", new AutoPushParticleEffect.Memento() {
                    position = block.transform.position,
                    rotation = Quaternion.identity,
                });
            } else {
                OnClick(block.slot);
            }
        }

        public void OnClick(Pumpkin pumpkin) {
            if (_selectedSlot == null) {
                // The pumpkin squashes with no sound or particle. With a selection, its slot is
                // found by coordinates like the abilities.
                pumpkin.AnimationController.PlayAnimation("ChipTapSquash", false);
            } else {
                var slot = FieldAssistant.main.GetSlot(pumpkin.X, pumpkin.Y);
                OnClick(slot);
            }
        }

        public void OnClick(IceAbility ability) {
            if (_selectedSlot == null) {
                AudioAssistant.Shot("TapFreezedTiles");
                SessionAssistant.main.Pool.Pop("Star_glare",
                    new AutoPushParticleEffect.Memento() {
                        position = ability.transform.position,
                        rotation = Quaternion.identity,
                    });
            } else {
                var slot = FieldAssistant.main.GetSlot(ability.X, ability.Y);
                OnClick(slot);
            }
        }

        public void OnClick(ToyBox box) {
            // The toy box both squashes and emits a particle effect at its position.
            if (_selectedSlot == null) {
                box.animController.PlayAnimation("ChipTapSquash", false);
                SessionAssistant.main.Pool.Pop("RedBoxTap", new AutoPushParticleEffect.Memento() {
                    position = box.transform.position,
                    rotation = Quaternion.identity,
                });
            } else {
                OnClick(box.parentSlot.slot);
            }
        }

        public void OnClick(Snowflake snowflake) {
            if (_selectedSlot == null) {
                // The snowflake plays a sound, a squash and a particle effect together.
                AudioAssistant.Shot("click_ice");
                snowflake.animController.PlayAnimation("ChipTapSquash", false);
                SessionAssistant.main.Pool.Pop("SnowTap", new AutoPushParticleEffect.Memento() {
                    position = snowflake.transform.position,
                    rotation = Quaternion.identity,
                });
            } else {
                OnClick(snowflake.parentSlot.slot);
            }
        }

        public void OnClick(ColorBall ball) {
            if (_selectedSlot == null) {
                SessionAssistant.main.Pool.Pop("StarTap", new AutoPushParticleEffect.Memento() {
                    position = ball.transform.position,
                    rotation = Quaternion.identity,
                });
            } else {
                OnClick(ball.parentSlot.slot);
            }   
        }

        public void OnClick(HeartBox box) {
            if (_selectedSlot == null) {
                box.animController.PlayAnimation("ChipTapSquash", false);
                // A stone-blocked heart box gets the stone effect and sound. Otherwise it plays
                // the normal tile tap sound with no particle.
                if (box.StoneBlocked) {
                    SessionAssistant.main.Pool.Pop("StoneHeartTap", new AutoPushParticleEffect.Memento() {
                        position = box.transform.position,
                        rotation = Quaternion.identity,
                    });
                    AudioAssistant.Shot("TapStoneTiles");
                } else {
                    AudioAssistant.Shot("TapTiles");
                }
            } else {
                OnClick(box.parentSlot.slot);
            }
        }

        public void OnClick(BlockAbility block) {
            if (_selectedSlot == null) {
                SessionAssistant.main.Pool.Pop("WoodTap", new AutoPushParticleEffect.Memento() {
                    position = block.transform.position,
                    rotation = Quaternion.identity,
                });
            } else {
                var slot = FieldAssistant.main.GetSlot(block.X, block.Y);
                OnClick(slot);
            }
        }

        public void OnClick(Panther panther) {
            if (_selectedSlot == null) {
                // The panther reacts only while the board is idle (no matching or animation
                // running). Otherwise the tap is dropped.
                if (SessionAssistant.main.matching <= 0 && SessionAssistant.main.animate <= 0) {
                    panther.Meow();
                }
            } else {
                OnClick(panther.parentSlot.slot);                
            }
        }

        public void OnClick(PantherTargetAbility target) {
            if (_selectedSlot == null) {
                SessionAssistant.main.Pool.Pop("StoneHeartTap", new AutoPushParticleEffect.Memento() {
                    position = target.transform.position,
                    rotation = Quaternion.identity,
                });
            } else {           
                var slot = FieldAssistant.main.GetSlot(target.X, target.Y);
                OnClick(slot);
            }
        }

        /// <summary>
        /// The empty OnSwap overloads mean a swipe on that piece type does nothing while this
        /// visitor is active.
        /// </summary>
        public void OnSwap(Slot slot, Side swapSide) {
        }

        public void OnSwap(Chip chip, Side swapSide) {
            // A chip with no parent slot is ignored. The selection is cleared before the swap
            // animation starts.
            if (chip.parentSlot) {
                DeselectSelectedSlot();
                AnimationAssistant.main.SwapChipTo(chip, swapSide);
            }
        }

        public void OnSwap(RiddleBox box, Side swapSide) {
        }

        public void OnSwap(ColoredItem coloredItem, Side swapSide) {
        }

        public void OnSwap(Bomb bomb, Side swapSide) {
        }

        public void OnSwap(Cap cap, Side swapSide) {
        }

        public void OnSwap(SwapRocket rocket, Side swapSide) {
            // The rocket fires only when SessionAssistant.CanIWait allows it. The selection is
            // cleared first.
            if (SessionAssistant.main.CanIWait()) {
                DeselectSelectedSlot();
                rocket.Activate(swapSide);
            }
        }

        public void OnSwap(LockAbility locker, Side swapSide) {
        }

        public void OnSwap(HoneyAbility honey, Side swapSide) {
        }

        public void OnSwap(Juice juice, Side swapSide) {
        }

        public void OnSwap(Block block, Side swapSide) {
        }

        public void OnSwap(Stone stone, Side swapSide) {
        }

        public void OnSwap(ColorBottle bottle, Side swapSide) {
        }

        public void OnSwap(Flowerbed flowerbed, Side swapSide) {
        }

        public void OnSwap(Lawnmower lawnmower, Side swapSide) {
        }

        public void OnSwap(BerriesBush bush, Side swapSide) {
        }

        public void OnSwap(MultiBlock mBlock, Side swapSide) {
        }

        public void OnSwap(BlockAbility block, Side swapSide){
        }

        // Private
        
        
        private void DeselectSelectedSlot() {
            // Does nothing when nothing is selected, so callers may call it unconditionally.
            if (_selectedSlot != null) {
                _selectedSlot.HideSelection();
                _selectedSlot = null;
            }
        }

        /// <summary>
        /// Returns the side of swapedChip on which target lies, by finding which of target's
        /// neighbours holds that chip. For example, if the chip sits in target.topSlot, target is
        /// below the chip, so Side.Bottom is returned. The neighbours are checked top, bottom,
        /// right, left, and the first match wins. Side.Null is returned when no neighbour holds the
        /// chip, including when target holds it itself.
        /// </summary>
        private Side GetSwapSide(Slot target, Chip swapedChip) {
            if (target.topSlot && target.topSlot.GetChip() == swapedChip) {
                return Side.Bottom;
            } else if (target.bottomSlot && target.bottomSlot.GetChip() == swapedChip) {
                return Side.Top;
            } else if (target.rightSlot && target.rightSlot.GetChip() == swapedChip) {
                return Side.Left;
            } else if (target.leftSlot && target.leftSlot.GetChip() == swapedChip) {
                return Side.Right;
            }
            return Side.Null;
        }
    }
}
