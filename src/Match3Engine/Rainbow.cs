using System.Collections;
using System.Collections.Generic;
using Match3Engine.Core.Ability.Interact;
using Match3Engine.Core.EventSystem;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// The rainbow power-up on a chip. Set off, it hits every chip of one colour on the board at
    /// once. Matches and blasts do not touch it: it fires when swapped with a chip (on that chip's
    /// colour), when hammered, or when the level converts it at the end.
    /// </summary>
    public class Rainbow : ChipBehaviour
    {
        const float HitInterval = 0.03f;

        /// <summary>
        /// Energy for the bottle when the rainbow fires.
        /// </summary>
        public int energy;

        Chip _chip;
        bool _activated;

        void Awake()
        {
            _chip = GetComponent<Chip>();
            _chip.chipType = "Rainbow";
            _chip.bonus = Chip.BonusType.Bonus;
            _chip.LockDestroy = true;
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

        public void ActivateForChips(int colorId)
        {
            Activate(colorId, false);
        }

        /// <summary>
        /// Fires for the swap with other: on other's colour, or on the commonest colour when other
        /// is a power-up, which then goes off too.
        /// </summary>
        public void ActivateWith(Chip other)
        {
            if (SimpleChip.IsColor(other.id))
            {
                Activate(other.id, false);
            }
            else
            {
                Activate(GetCommonestColor(), true);
                other.DestroyChip();
            }
        }

        public void ActivateForAll()
        {
            Activate(-1, true);
        }

        /// <summary>
        /// Removal of an unlocked rainbow fires it on the colour of the chip at its previous slot,
        /// or on the commonest colour.
        /// </summary>
        void DestroyChipFunction(bool notify)
        {
            if (_chip.LockDestroy)
            {
                _chip.destroing = false;
                return;
            }

            Chip target = _chip.prevSlot ? _chip.prevSlot.GetChip() : null;
            int color = target && target != _chip && SimpleChip.IsColor(target.id) ? target.id : GetCommonestColor();
            Activate(color, false);
        }

        void Activate(int colorId, bool isMix)
        {
            if (_activated)
            {
                return;
            }
            _activated = true;
            _chip.destroing = true;
            StartCoroutine(ActivateRoutine(colorId, isMix));
        }

        IEnumerator ActivateRoutine(int colorId, bool isMix)
        {
            SessionAssistant.main.matching++;
            SessionAssistant.EventCount++;

            Slot slot = _chip.parentSlot ? _chip.parentSlot.slot : null;
            EventManager.Notify<IRainbowHandler>(x => x.OnRainbow(isMix, slot));
            AudioAssistant.Shot("RainbowActivate");
            ContentAssistant.main.GetItem("Rainbow_Boom", transform.position);

            List<Slot> targets = FieldAssistant.main.allSlots.FindAll(s =>
            {
                Chip chip = s.GetChip();
                return chip && chip != _chip && !chip.destroing && SimpleChip.IsColor(chip.id) && (colorId == -1 || chip.id == colorId);
            });

            foreach (Slot target in targets)
            {
                target.ShowSelection();
                target.HideSelection(0.5f, 0.2f);
                target.ProcessExplode(Explosion.Fire);
                yield return new WaitForSeconds(HitInterval);
            }

            if (0 < energy)
            {
                SessionAssistant.logic.CollectEnergy(energy, transform);
            }

            _chip.ParentRemove();
            if (slot)
            {
                EventManager.Notify<IJellyEventHandler>(n => n.OnChipDestroy(slot));
            }
            SessionAssistant.main.matching--;
            Destroy(gameObject);
        }

        static int GetCommonestColor()
        {
            Dictionary<int, int> counts = new Dictionary<int, int>();
            int best = 0;
            int bestCount = 0;
            foreach (Chip chip in FieldAssistant.main.allChips)
            {
                if (!chip || !chip.parentSlot || !SimpleChip.IsColor(chip.id))
                {
                    continue;
                }
                int count;
                counts.TryGetValue(chip.id, out count);
                counts[chip.id] = ++count;
                if (bestCount < count)
                {
                    best = chip.id;
                    bestCount = count;
                }
            }
            return best;
        }
    }
}
