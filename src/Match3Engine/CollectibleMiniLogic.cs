/*
 * Each frame, while the born count is under the total and the count on the field is under the
 * maximum, the id is offered to ChipSet with its chance and a handler is attached to every slot
 * generator. Every generated chip with this id raises the born count, and reaching either limit
 * removes the id from ChipSet and detaches the handlers; Update offers it again once room opens
 * up. Chips already placed when Initialize runs count as born.
 */
using System.Collections.Generic;
using Match3Level;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// Drops a collectible chip kind into the level: while fewer than its maximum are on the field
    /// and fewer than its total have come, the generators may draw it with its spawn weight. The
    /// logic is complete once the total has come.
    /// </summary>
    public class CollectibleMiniLogic : LevelMiniLogic
    {
        private int _id;
        private int _total;
        private int _chance;
        private int _maxOnField;
        private int _bornCount;
        /// <summary>
        /// True while the id is offered and the handlers are attached, which keeps Update from
        /// attaching them twice.
        /// </summary>
        private bool _waitForGeneration;

        public void Initialize(CollectibleItem item, FieldData fd)
        {
            base.Initialize(fd);

            _id = item.id;
            _total = item.total;
            _chance = item.chance;
            _maxOnField = item.max;
            // Example: with a total of 5 and 2 already placed, 3 more can come.
            _bornCount = CountOnField();
            _complete = _total <= _bornCount;
        }

        public override void ResetAll()
        {
            base.ResetAll();
            StopGeneration();
            // After a reset the born count is 0 and does not include chips still on the field.
            _bornCount = 0;
        }

        private void Update()
        {
            // A chance of 0 never starts generation.
            if (!_waitForGeneration && _bornCount < _total && CountOnField() < _maxOnField && 0 < _chance)
            {
                _waitForGeneration = true;
                if (!ChipSet.HasChip(_id))
                {
                    ChipSet.AddExtraChip(_id, _chance);
                }
                foreach (SlotGenerator generator in FieldAssistant.main.allSlotGenerators)
                {
                    generator.OnChipGenerated += ChipGenerationHandler;
                }
            }

            if (!_complete && _total <= _bornCount)
            {
                _complete = true;
            }
        }

        private void OnDestroy()
        {
            if (FieldAssistant.main)
            {
                foreach (SlotGenerator generator in FieldAssistant.main.allSlotGenerators)
                {
                    generator.OnChipGenerated -= ChipGenerationHandler;
                }
            }
        }

        private void ChipGenerationHandler(Chip generatedChip, SlotGenerator generator)
        {
            // Chips generated while generation is stopped, or with another id, are not counted.
            if (!_waitForGeneration || generatedChip.id != _id)
            {
                return;
            }

            _bornCount++;
            // Example with max 2: generation stops once two are on the field; when one starts
            // being destroyed it no longer counts, and the next Update offers the id again.
            if (_maxOnField <= CountOnField() || _total <= _bornCount)
            {
                StopGeneration();
            }
        }

        private void StopGeneration()
        {
            if (ChipSet.HasChip(_id))
            {
                ChipSet.RemoveChip(_id);
            }
            if (FieldAssistant.main)
            {
                foreach (SlotGenerator generator in FieldAssistant.main.allSlotGenerators)
                {
                    generator.OnChipGenerated -= ChipGenerationHandler;
                }
            }
            _waitForGeneration = false;
        }

        private int CountOnField()
        {
            int count = 0;
            foreach (Chip chip in FieldAssistant.main.allChips)
            {
                // Chips being destroyed are left out, so their place opens as soon as destruction
                // starts.
                if (chip && chip.id == _id && !chip.destroing)
                {
                    count++;
                }
            }
            return count;
        }
    }
}
