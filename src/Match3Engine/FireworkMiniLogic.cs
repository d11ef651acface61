/*
 * Turns chips made by the field's slot generators into fireworks. Initialize hooks
 * ChipGenerationHandler onto every generator listed in FieldAssistant.main.allSlotGenerators, and
 * ResetAll and OnDestroy unhook it. Each new chip then goes through two checks, the level's chance
 * and the cap on fireworks already cached by FieldAssistant, before it is swapped for a firework.
 */
using Match3Level;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// Corn fireworks in a level: each chip a generator makes becomes, with the level's chance in
    /// percent, a firework of its colour while fewer than the maximum are on the field.
    /// </summary>
    public class FireworkMiniLogic : LevelMiniLogic
    {
        private int _chance;
        private int _maxOnField;

        public override void Initialize(FieldData fd)
        {
            base.Initialize(fd);
            _complete = true;
            _chance = fd.cornSettings.chance;
            _maxOnField = fd.cornSettings.max;
            foreach (SlotGenerator generator in FieldAssistant.main.allSlotGenerators)
            {
                generator.OnChipGenerated += ChipGenerationHandler;
            }
        }

        public override void ResetAll()
        {
            base.ResetAll();
            _complete = true;
            Unsubscribe();
        }

        private void OnDestroy()
        {
            Unsubscribe();
        }

        private void ChipGenerationHandler(Chip generatedChip, SlotGenerator generator)
        {
            // Only SimpleChip chips are considered. The roll passes when Random.value * 100 is
            // below _chance: with a chance of 25, a roll of 0.2 gives 20 and passes, while 0.3
            // gives 30 and is skipped.
            if (!generatedChip.GetComponent<SimpleChip>() || Random.value * 100f >= _chance)
            {
                return;
            }
            // The cap is checked only when some Firework items are already cached; with none
            // cached, the chip is converted whatever _maxOnField is.
            if (FieldAssistant.main.HasCachedItems(typeof(Firework)) && _maxOnField <= FieldAssistant.main.GetCachedItems(typeof(Firework)).Count)
            {
                return;
            }

            // The firework takes the generated chip's id and position and is placed in that
            // generator's slot.
            Chip corn = FieldAssistant.main.GetNewFirework(generatedChip.id, generatedChip.transform.position);
            FieldAssistant.main.ReplaceChip(generator.slot, corn);
        }

        private void Unsubscribe()
        {
            // With no FieldAssistant.main, nothing is unhooked.
            if (FieldAssistant.main)
            {
                foreach (SlotGenerator generator in FieldAssistant.main.allSlotGenerators)
                {
                    generator.OnChipGenerated -= ChipGenerationHandler;
                }
            }
        }
    }
}
