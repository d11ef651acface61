using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine.FUE
{
    /// <summary>
    /// A tutorial step taught on cells of the field: only the step's cells stay playable.
    /// </summary>
    public abstract class FUEBaseSlotAction : FUEPowerupAction
    {
        [SerializeField]
        protected FUESlotsStepData data;

        protected List<SceneSlot> availSlots = new List<SceneSlot>();

        /// <summary>
        /// Finds the step's cells on the field; cells that do not exist are left out.
        /// </summary>
        protected void InitSlots()
        {
            availSlots.Clear();
            foreach (Vector2 position in data.availSlots)
            {
                Slot slot = GetSlot(position);
                if (slot)
                {
                    availSlots.Add(new SceneSlot(slot));
                }
            }

            Slot center = GetSlot(data.centerSlot);
            Slot near = GetSlot(data.nearSlot);
            centerSlot = center ? new SceneSlot(center) : null;
            nearSlot = near ? new SceneSlot(near) : centerSlot;
        }

        /// <summary>
        /// Turns the input colliders of the step's cells on or off.
        /// </summary>
        protected void SetAvailColliders(bool enable)
        {
            foreach (SceneSlot slot in availSlots)
            {
                Collider2D slotCollider = slot.Collider;
                if (slotCollider)
                {
                    slotCollider.enabled = enable;
                }
            }
        }

        private static Slot GetSlot(Vector2 position)
        {
            return FieldAssistant.main.GetSlot(Mathf.RoundToInt(position.x), Mathf.RoundToInt(position.y));
        }
    }
}
