using System.Collections;
using Match3Engine.Core.EventSystem;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// A lizard holding a balloon that climbs the field one cell each move. A match beside it or
    /// a blast catches it for the lizard goal; one that reaches the top row gets away.
    /// </summary>
    public class Lizard : ChipBehaviour
    {
        private Chip _chip;
        private bool _caught;

        public bool Caught
        {
            get { return _caught; }
        }

        void Awake()
        {
            _chip = GetComponent<Chip>();
            _chip.chipType = "Lizard";
            _chip.bonus = Chip.BonusType.Bonus;
            _chip.LockMatch = true;
            _chip.LockReplace = true;
            _chip.friable = true;
            FieldAssistant.main.CacheItem(this);
        }

        void OnDestroy()
        {
            if (FieldAssistant.main)
            {
                FieldAssistant.main.RemoveCachedItem(this);
            }
        }

        public override Chip GetChip()
        {
            return _chip;
        }

        /// <summary>
        /// Trades places with the chip side cells away (up for a climb, down when sent back);
        /// false when that cell cannot take it.
        /// </summary>
        public bool Move(Side side)
        {
            if (_caught || !_chip.parentSlot || _chip.destroing)
            {
                return false;
            }

            Slot from = _chip.parentSlot.slot;
            Slot to = from[side];
            if (!to || to.GetBlock() || to.GetObstacle() || SessionAssistant.IsSlotLocked(to))
            {
                return false;
            }
            Chip other = to.GetChip();
            if (!other || other.GetComponent<Lizard>())
            {
                return false;
            }

            SlotForChip fromPlace = _chip.parentSlot;
            SlotForChip toPlace = other.parentSlot;
            toPlace.chip = _chip;
            _chip.parentSlot = toPlace;
            fromPlace.chip = other;
            other.parentSlot = fromPlace;
            return true;
        }

        IEnumerator DestroyChipFunction(bool notify)
        {
            if (_caught)
            {
                yield break;
            }
            _caught = true;
            SessionAssistant.main.matching++;
            Slot slot = _chip.parentSlot ? _chip.parentSlot.slot : null;

            AudioAssistant.Shot("BalloonPop");
            SessionAssistant.logic.Collect(new CollectItemData
            {
                id = (int)ChipType.Lizard,
                item = transform,
                bornPos = transform.position,
                prefabName = "LizardCollectEffect",
                upScale = 1f
            });

            yield return new WaitForSeconds(0.1f);

            SessionAssistant.main.matching--;
            _chip.ParentRemove();
            if (notify && slot)
            {
                EventManager.Notify<IJellyEventHandler>(n => n.OnChipDestroy(slot));
            }
            Destroy(gameObject);
        }
    }
}
