using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// The chip side of a mud cell: the mud neither moves nor matches, and a match beside it or a
    /// blast digs into it (once per session event) instead of clearing it.
    /// </summary>
    public class Ground : ChipBehaviour
    {
        private Chip _chip;
        private GroundComposite _composite;
        private int _eventCount = -1;

        void Awake()
        {
            _chip = GetComponent<Chip>();
            _composite = GetComponent<GroundComposite>();
            _chip.chipType = "Ground";
            _chip.LockSwap = true;
            _chip.LockMatch = true;
            _chip.LockGravity = true;
            _chip.LockReplace = true;
            _chip.friable = true;
        }

        public override Chip GetChip()
        {
            return _chip;
        }

        void DestroyChipFunction(bool notify)
        {
            _chip.destroing = false;
            if (_eventCount == SessionAssistant.EventCount)
            {
                return;
            }
            _eventCount = SessionAssistant.EventCount;
            AudioAssistant.Shot("GroundCrush");
            _composite.Attack();
        }
    }
}
