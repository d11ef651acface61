/*
 * Keeps acorn chips (chip id 6) appearing from the generators whenever fewer than a set maximum
 * are on the field, optionally giving each new one an ice chestnut ability. Update arms generation
 * by adding chip 6 to ChipSet at the configured chance and subscribing to all generators. The
 * handler decorates each generated nut and disarms once the cap is reached. Unlike a total-based
 * limit, there is no lifetime cap, so generation resumes whenever the count drops again.
 */
using System.Collections.Generic;
using Match3Engine.Abilities;
using UnityEngine;

namespace Match3Engine
{
    public class NutsMiniLogic : LevelMiniLogic
    {
        private bool _ice;
        private int _bornChance;
        private int _maxOnField;

        private bool _waitForGeneration = false;
        private List<MonoBehaviour> _nuts;

        public override void Initialize(Match3Level.FieldData fd)
        {
            base.Initialize(fd);

            // Marked complete at once, because nothing here tracks a goal; fd.nuts is read without
            // a null check, so it must be present.
            _complete = true;
            _ice = fd.nuts.ice;
            _bornChance = fd.nuts.chance;
            _maxOnField = fd.nuts.max;

            _nuts = FieldAssistant.main.ForceCachedItemsList(typeof(Acorn));
        }
        public override void ResetAll()
        {
            base.ResetAll();
            _bornChance = 0;
            _maxOnField = 0;
        }

        private void ChipGenerationHandler(Chip generatedChip, SlotGenerator sg)
        {
            if ((_waitForGeneration == true) && (generatedChip.id == 6))
            {
                if (_ice)
                {
                    IceChestnutAbility fac =
                        ContentAssistant.main.GetItem<IceChestnutAbility>("IceChestnut");
                    // The chip becomes a Bonus before the ability is attached to it.
                    fac.Initialize(null);
                    generatedChip.bonus = Chip.BonusType.Bonus;
                    generatedChip.AddAbility(fac, true);
                }

                // Example: with a max of 2 and 2 acorns cached, chip 6 leaves ChipSet until Update
                // sees the count fall below 2.
                if (_nuts.Count >= _maxOnField)
                {
                    ChipSet.RemoveChip(6);

                    foreach (SlotGenerator g in FieldAssistant.main.allSlotGenerators)
                    {
                        g.OnChipGenerated -= ChipGenerationHandler;
                    }

                    _waitForGeneration = false;
                }
            }
        }

        private void Update()
        {
            // Re-arms whenever the acorn count is under the cap and generation is not already
            // armed.
            if ((_nuts.Count < _maxOnField) && (_waitForGeneration == false))
            {
                _waitForGeneration = true;

                if (ChipSet.HasChip(6) == false)
                {
                    ChipSet.AddExtraChip(6, _bornChance);
                }

                foreach (SlotGenerator g in FieldAssistant.main.allSlotGenerators)
                {
                    g.OnChipGenerated += ChipGenerationHandler;
                }
            }
        }

        private void OnDestroy()
        {
            foreach (SlotGenerator g in FieldAssistant.main.allSlotGenerators)
            {
                g.OnChipGenerated -= ChipGenerationHandler;
            }
        }
    }
}
