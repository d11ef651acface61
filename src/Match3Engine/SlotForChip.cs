using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// The place of a slot that holds its chip. A chip's parentSlot points here, and through slot
    /// to the cell. A chip counts among the field's chips from the first time it is put in a slot.
    /// </summary>
    public class SlotForChip : MonoBehaviour
    {
        [System.NonSerialized]
        public Slot slot;
        [System.NonSerialized]
        public Chip chip;

        public Chip GetChip()
        {
            return chip ? chip : null;
        }

        /// <summary>
        /// Takes the chip out of its old slot and makes it this slot's chip; the chip then moves
        /// here on its own. Null empties the slot.
        /// </summary>
        public void SetChip(Chip newChip)
        {
            if (chip && chip != newChip && chip.parentSlot == this)
            {
                chip.parentSlot = null;
            }

            chip = newChip;
            if (!newChip)
            {
                return;
            }

            if (newChip.parentSlot && newChip.parentSlot != this)
            {
                newChip.ParentRemove();
            }
            newChip.parentSlot = this;
            if (FieldAssistant.main)
            {
                if (newChip.transform.parent != FieldAssistant.main.transform)
                {
                    newChip.transform.SetParent(FieldAssistant.main.transform, true);
                }
                if (!FieldAssistant.main.allChips.Contains(newChip))
                {
                    FieldAssistant.main.allChips.Add(newChip);
                }
            }
        }
    }
}
