/*
 * Turns taps on the board into a hammer booster strike while the hammer is the active input
 * visitor. Most click handlers resolve the tapped element to its board slot and pass it to
 * ApplyHammerBoost. Rainbows and colored items supply their own action, and a few element types
 * have handlers that do nothing. ApplyHammerBoost checks a cooldown and whether the slot may be
 * hit, then runs a coroutine on the slot. The coroutine plays the effect, runs the item action,
 * spends the booster only if that action succeeded, and switches input back to the default
 * visitor. The cooldown dictionary lives on the single shared instance, so it persists across
 * activations.
 */
using System.Collections;
using System.Collections.Generic;
using Match3Engine;
using Match3Engine.Core.EventSystem;
using UnityEngine;
using UnityEngine.Events;
using Random = UnityEngine.Random;
using Abilities = Match3Engine.Abilities;

namespace Core.InputModule.Handlers
{
    public class HammerBoosterHandlerVisitor : IHandlerVisitor
    {
        private const float HammerEfffectDuration = 0.9f;
        private const float PostEfffectDuration = 0.5f;

        private static HammerBoosterHandlerVisitor _instance;

        /// <summary>
        /// Maps a booster to the realtimeSinceStartup moment its cooldown ends; entries are
        /// overwritten and never removed, so a past timestamp simply means no cooldown.
        /// </summary>
        private Dictionary<BoosterType, float> _coolDownList;

        private HammerBoosterHandlerVisitor()
        {
            _coolDownList = new Dictionary<BoosterType, float>();
        }


        /// <summary>
        /// Lazily creates the one instance on first call; the constructor is private, so every
        /// caller shares the same cooldown state.
        /// </summary>
        public static HammerBoosterHandlerVisitor GetInstance()
        {
            if (_instance == null)
            {
                _instance = new HammerBoosterHandlerVisitor();
            }

            return _instance;
        }


        public void OnActivate()
        {
           
        }

        public void OnDeactivate()
        {
        }


        /// <summary>
        /// Default path for elements that map to a slot: the slot processes the hammer, and the
        /// first-move logic runs only if that reports success.
        /// </summary>
        public void OnClick(Slot slot)
        {
            ApplyHammerBoost(slot, () => DefaultItemAction(slot), SessionAssistant.logic.ProcessFirstMove);
        }


        public void OnClick(Chip chip)
        {
            OnClick(chip.parentSlot.slot);
        }

        public void OnClick(RiddleBox box)
        {
            OnClick(box.parentSlot.slot);
        }

        public void OnClick(ColoredItem coloredItem)
        {
            Slot slot = coloredItem.parentSlot.slot;
            // Colored items are not hit through the slot; the hammer's effect is the item's
            // ChangeColor, whose bool result decides whether the booster is spent.
            ApplyHammerBoost(slot, coloredItem.ChangeColor, SessionAssistant.logic.ProcessFirstMove);
        }

        public void OnClick(Cap cap)
        {
            // A cap is resolved through the chip it covers, so the hit lands on that chip's slot.
            OnClick(cap.GetChip().parentSlot.slot);
        }

        public void OnClick(Bomb bomb)
        {
            OnClick(bomb.parentSlot.slot);
        }

        public void OnClick(Rainbow rainbow)
        {
            Slot slot = rainbow.GetChip().parentSlot.slot;
            // Hitting a rainbow fires it at the most common matchable chip color instead of
            // processing the slot.
            ApplyHammerBoost(slot, () => RainbowAttack(rainbow), SessionAssistant.logic.ProcessFirstMove);
        }

        public void OnClick(SwapRocket rocket)
        {
        }

        public void OnClick(Juice juice)
        {
        }

        public void OnClick(Abilities.LockAbility locker)
        {
            // Ability objects carry grid coordinates rather than a slot reference, so the slot is
            // looked up from the field by X and Y.
            Slot slot = FieldAssistant.main.GetSlot(locker.X, locker.Y);
            OnClick(slot);
        }

        public void OnClick(Abilities.HoneyAbility ability)
        {
            Slot slot = FieldAssistant.main.GetSlot(ability.X, ability.Y);
            OnClick(slot);
        }

        public void OnClick(Abilities.BlockAbility block)
        {
            Slot slot = FieldAssistant.main.GetSlot(block.X, block.Y);
            OnClick(slot);
        }

        public void OnClick(Block block)
        {
            OnClick(block.slot);
        }

        public void OnClick(Stone stone)
        {
            OnClick(stone.slot);
        }

        public void OnClick(ColorBottle bottle)
        {
            OnClick(bottle.slot);
        }

        public void OnClick(Flowerbed flowerbed)
        {
            OnClick(flowerbed.slot);
        }


        public void OnClick(Lawnmower lawnmower)
        {
        }


        public void OnClick(BerriesBush bush)
        {
            OnClick(bush.slot);
        }

        public void OnClick(MultiBlock mBlock)
        {
            OnClick(mBlock.slot);
        }
        public void OnClick(Pumpkin pumpkin)
        {
            Slot slot = FieldAssistant.main.GetSlot(pumpkin.X, pumpkin.Y);
            OnClick(slot);
        }

        public void OnClick(Abilities.IceAbility ability)
        {
            Slot slot = FieldAssistant.main.GetSlot(ability.X, ability.Y);
            OnClick(slot);
        }

        public void OnClick(ToyBox box)
        {
            OnClick(box.parentSlot.slot);
        }

        public void OnClick(Snowflake snowflake)
        {
            OnClick(snowflake.parentSlot.slot);
        }

        public void OnClick(ColorBall ball)
        {
            OnClick(ball.parentSlot.slot);
        }

        public void OnClick(HeartBox box)
        {
            OnClick(box.parentSlot.slot);
        }

        public void OnClick(Panther panther)
        {
        }
        public void OnClick(Abilities.PantherTargetAbility target)
        {
            Slot slot = FieldAssistant.main.GetSlot(target.X, target.Y);
            OnClick(slot);
        }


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

        public void OnSwap(SwapRocket swapRocket, Side swapSide)
        {
        }

        public void OnSwap(Juice juice, Side swapSide)
        {
        }

        public void OnSwap(Abilities.LockAbility locker, Side swapSide)
        {
        }
        

        public void OnSwap(Abilities.HoneyAbility honey, Side swapSide)
        {
        }

        public void OnSwap(Abilities.BlockAbility block, Side swapSide)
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

        public void OnSwap(MultiBlock mBlock, Side swapSide)
        {
        }


        /// <summary>
        /// Two gates run before anything visible happens: a hammer still in cooldown, or a slot
        /// that HammeredSlot rejects, makes the tap a no-op and leaves the hammer selected.
        /// </summary>
        private void ApplyHammerBoost(Slot slot, System.Func<bool> itemAction, UnityAction callback)
        {
            if (CoolDown(BoosterType.Hammer))
            {
                return;
            }

            if (!HammeredSlot(slot))
            {
                return;
            }

            // The coroutine runs on the slot's MonoBehaviour because this visitor is a plain
            // object that cannot host coroutines; the code up to its first yield, including
            // SetCoolDown, runs before this call returns.
            slot.StartCoroutine(ApplyHammerBoosterRoutine(slot, itemAction, callback));
        }

        private IEnumerator ApplyHammerBoosterRoutine(Slot slot, System.Func<bool> itemAction, UnityAction callback)
        {
            // 1.4 seconds equals HammerEfffectDuration plus PostEfffectDuration, the two waits in
            // this routine; it is set first so that taps arriving during the animation are stopped
            // by CoolDown.
            SetCoolDown(BoosterType.Hammer, 1.4f);

            GameObject ham = ContentAssistant.main.GetItem("Raker", slot.transform.position);
            // The item is affected only after the hammer animation has played for 0.9 seconds.
            yield return new WaitForSeconds(HammerEfffectDuration);

            SessionAssistant.EventCount++;
            SessionAssistant.main.Pool.Pop("RakerCrush", new Match3Engine.ObjectPool.AutoPushParticleEffect.Memento()
            {
                position = slot.transform.position,
                rotation=Quaternion.identity,
            });

            // The booster count drops, UseBooster listeners are notified, and the callback runs
            // only when the item action reports success; a failed hit still plays the effect but
            // costs nothing.
            if (itemAction())
            {
                if (MonoSingleton<GameController>.Instance.UseBooster(BoosterType.Hammer))
                {
                    EventManager.Notify<IBoosterHandler>(value => value.UseBooster(BoosterType.Hammer, 1));
                }
                callback?.Invoke();
            }
            

            // These steps run whether or not the hit succeeded, so one tap that gets this far ends
            // hammer mode and hands input back to the default visitor.
            MonoSingleton<GameController>.Instance.DeselectBooster(BoosterType.Hammer);
            MonoSingleton<HUDController>.Instance.hammerButton.Refresh();

            ControlAssistant.main.SetVisitor(DefaultHandlerVisitor.GetInstance());
            yield return new WaitForSeconds(PostEfffectDuration);
            // The hammer object is destroyed only after the extra 0.5 s wait, by which time input
            // has already been returned.
            Object.Destroy(ham);
        }

        private bool DefaultItemAction(Slot slot)
        {
            return slot.ProcessBooster(BoosterType.Hammer);
        }
        
        private bool RainbowAttack(Rainbow rainbow)
        {
            // Counts, for each chip id 0 to 6, the chips that can match: the chip sits in a slot
            // and neither the chip nor its slot is match-locked. Other ids are ignored.
            int[] chips = new int[7];

            foreach (Chip chip in FieldAssistant.main.allChips)
            {
                if (chip.id >= 0 && chip.id < 7)
                {
                    if (!chip.LockMatch && chip.parentSlot != null)
                    {
                        if (!chip.parentSlot.slot.LockMatch)
                        {
                            chips[chip.id]++;
                        }
                    }
                }
            }

            int id = 0;
            int maxAmount = 0;

            // Strict greater-than keeps the lowest id on ties and leaves id 0 when nothing was
            // counted; for counts {0,4,4,1,0,0,0} the result is id 1.
            for (int i = 0; i < chips.Length; i++)
            {
                if (chips[i] > maxAmount)
                {
                    maxAmount = chips[i];
                    id = i;
                }
            }

            rainbow.ActivateForChips(id);
            return true;
        }

        private void SetCoolDown(BoosterType booster, float coolDownSec)
        {
            float coolDown = Time.realtimeSinceStartup + coolDownSec;

            if (_coolDownList.ContainsKey(booster))
            {
                _coolDownList[booster] = coolDown;
            }
            else
            {
                _coolDownList.Add(booster, coolDown);
            }
        }

        private bool CoolDown(BoosterType booster)
        {
            // Active while the real time has not passed the stored end time; a booster never set
            // has no cooldown. Real time is not affected by Time.timeScale.
            return _coolDownList.ContainsKey(booster) && Time.realtimeSinceStartup <= _coolDownList[booster];
        }
        
        /// <summary>
        /// Rejects slots with an obstacle, transporter slots holding no chip or an Empty-type chip,
        /// and slots whose block is a ColorBottle; any other slot can be hit, including one with no
        /// chip.
        /// </summary>
        private bool HammeredSlot(Slot slot)
        {
            Chip chip = slot.GetChip();

            if (slot.GetObstacle())
            {
                return false;
            }

            if (slot.GetTransporter())
            {
                if (chip == null || chip.chipType == "Empty")
                {
                    return false;
                }
            }

            if (slot.GetBlock() is ColorBottle)
            {
                return false;
            }

            return true;
        }
    }
}
