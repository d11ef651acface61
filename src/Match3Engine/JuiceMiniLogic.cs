/*
 * Feeds a configured jam chip into the slot generators until either the number on the field
 * reaches a cap or a lifetime total has been generated. Initialize reads the id, spawn chance,
 * field cap and total from the level data, and counts the items already placed toward that total.
 * Update arms generation by adding the chip to ChipSet and subscribing to every generator.
 * ChipGenerationHandler counts each matching chip and disarms everything once a limit is hit.
 * Example: total 5 with 2 already placed gives a starting count of 2, so three more may be
 * generated.
 */
using System.Collections.Generic;
using Match3Engine.Abilities;
using UnityEngine;

namespace Match3Engine
{
    public class JuiceMiniLogic : LevelMiniLogic
    {
        private int _jamId;
        private int _total;
        private int _bornChance;
        private int _maxOnField;
        private int _bornCount;

        /// <summary>
        /// Guards Update so that it subscribes to the generators only once for each arming.
        /// </summary>
        private bool _waitForGeneration = false;
        private List<MonoBehaviour> _cachedJuices;

        public override void Initialize(Match3Level.FieldData fd)
        {
            base.Initialize(fd);

            // Without jam data, the fields keep their defaults and _cachedJuices stays null.
            if (fd.jam == null) { return; }

            _jamId = fd.jam.jamId;
            _bornChance = fd.jam.chance;
            _maxOnField = fd.jam.max;
            _total = fd.jam.total;
            if (_jamId == 7)//Juice
            {
                _cachedJuices = FieldAssistant.main.ForceCachedItemsList(typeof(Juice));
            }
            else if (_jamId == 1003)//IceMushroom
            {
                _cachedJuices = FieldAssistant.main.ForceCachedItemsList(typeof(IceMushroom));
            }
            else
            {
                _cachedJuices = new List<MonoBehaviour>();
            }

            // Items already on the field count as born, so the total caps placed plus generated
            // items.
            _bornCount = _cachedJuices.Count;
        }

        public override void ResetAll()
        {
            base.ResetAll();
            _bornChance = 0;
            _maxOnField = 0;
            _total = 0;
            _bornCount = 0;
        }

        private void ChipGenerationHandler(Chip generatedChip, SlotGenerator sg)
        {
            if (_waitForGeneration == true)
            {
                if (_jamId == 7)//Juice
                {
                    // For jam id 7, the generated chip counted is id 8 rather than the jam id
                    // itself.
                    if (generatedChip.id != 8) { return; }
                }
                else if (generatedChip.id != _jamId) { return; }

                _bornCount++;

                // Example: with a max of 3 and 3 cached items, generation stops even if the total
                // has not been reached.
                if (_maxOnField <= _cachedJuices.Count || _total <= _bornCount)
                {
                    // Removing the chip from ChipSet stops further spawns; Update re-arms once
                    // both limits allow it again.
                    ChipSet.RemoveChip(_jamId);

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
            if ((_waitForGeneration == false) && (_bornCount < _total) && (_cachedJuices.Count < _maxOnField))
            {
                _waitForGeneration = true;

                if (ChipSet.HasChip(_jamId) == false)
                {
                    ChipSet.AddExtraChip(_jamId, _bornChance);
                }

                foreach (SlotGenerator g in FieldAssistant.main.allSlotGenerators)
                {
                    g.OnChipGenerated += ChipGenerationHandler;
                }
            }

            // Completion depends only on the total; once set, this method never clears it.
            if ((_complete == false) && (_total <= _bornCount))
            {
                _complete = true;
            }
        }

        private void OnDestroy()
        {
            // Removing a handler that was never added has no effect on a C# event, so this is
            // harmless when not armed.
            foreach (SlotGenerator g in FieldAssistant.main.allSlotGenerators)
            {
                g.OnChipGenerated -= ChipGenerationHandler;
            }
        }
    }
}
