using UnityEngine;
using UnityEngine.Events;

namespace Match3Engine
{
    /// <summary>
    /// Makes a new chip above its slot whenever the slot is empty and the session lets chips
    /// fall. Chips are drawn from the level's chip set.
    /// </summary>
    public class SlotGenerator : MonoBehaviour
    {
        [System.NonSerialized]
        public Slot slot;

        public event UnityAction<Chip, SlotGenerator> OnChipGenerated;

        Chip _lastChip;

        /// <summary>
        /// Fills the slot if it is empty; returns whether a chip was made. A new chip starts one
        /// cell above the slot, or above the previous new chip while that one is still on its way.
        /// </summary>
        public bool Generate()
        {
            if (!slot.CanHoldFallingChip() || slot.GetChip())
            {
                return false;
            }

            Vector3 position = slot.transform.position + Vector3.up * FieldAssistant.SlotOffset;
            if (_lastChip && _lastChip.transform.position.y + FieldAssistant.SlotOffset > position.y)
            {
                position.y = _lastChip.transform.position.y + FieldAssistant.SlotOffset;
            }

            Chip chip = FieldAssistant.main.GetNewChip(ChipSet.GetRandomChipId(), position);
            slot.SetChip(chip);
            _lastChip = chip;

            if (OnChipGenerated != null)
            {
                OnChipGenerated(chip, this);
            }
            return true;
        }
    }
}
