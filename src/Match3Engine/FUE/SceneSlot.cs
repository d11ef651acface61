using UnityEngine;

namespace Match3Engine.FUE
{
    /// <summary>
    /// A cell a tutorial step points at: where it is on the field and on screen, and its collider.
    /// </summary>
    public class SceneSlot
    {
        public SceneSlot(Slot slot)
        {
            Slot = slot;
        }

        public Slot Slot { get; private set; }

        public Vector3 SlotWorldPosition
        {
            get { return Slot.transform.position; }
        }

        /// <summary>
        /// The cell's place on screen, where the tutorial's screen items go.
        /// </summary>
        public Vector3 SlotPosition
        {
            get { return FieldCamera.WorldToScreenPoint(Slot.transform.position); }
        }

        public Collider2D Collider
        {
            get { return Slot.Collider; }
        }
    }
}
