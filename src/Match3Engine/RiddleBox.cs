using System.Collections.Generic;
using Core.InputModule.Handlers;
using Match3Engine.Core.Ability.Interact;
using Match3Level;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// A mystery box in a cell. It can neither be swapped nor matched; each match beside it or
    /// blast takes one of its locks, and when the last goes the box opens and leaves in its place
    /// a chip drawn from its list (a bomb when it has none).
    /// </summary>
    public class RiddleBox : Chip
    {
        private readonly List<RiddleBoxItems> _items = new List<RiddleBoxItems>();
        private int _locks;
        private int _eventCountBorn;

        public void Initialize(CellData data)
        {
            chipType = "RiddleBox";
            LockSwap = true;
            LockMatch = true;
            LockReplace = true;
            _locks = Mathf.Max(1, data.riddleBoxSpawnCount);
            _eventCountBorn = SessionAssistant.EventCount;
            _items.Clear();
            if (data.riddleBoxItems != null)
            {
                _items.AddRange(data.riddleBoxItems);
            }
        }

        protected override bool DoClick(IHandlerVisitor visitor)
        {
            visitor.OnClick(this);
            return true;
        }

        protected override bool DoSwap(IHandlerVisitor visitor, Side swapSide)
        {
            visitor.OnSwap(this, swapSide);
            return true;
        }

        protected override bool DoMatchNear(int nearId)
        {
            Hit();
            return true;
        }

        protected override bool DoExplode(Explosion type)
        {
            Hit();
            return true;
        }

        /// <summary>
        /// One lock per session event.
        /// </summary>
        void Hit()
        {
            if (destroing || !parentSlot || _eventCountBorn == SessionAssistant.EventCount)
            {
                return;
            }
            _eventCountBorn = SessionAssistant.EventCount;
            AudioAssistant.Shot("BlockCrush");
            if (0 < --_locks)
            {
                return;
            }

            destroing = true;
            Slot slot = parentSlot.slot;
            int id = DrawItem();
            Chip content = (int)ChipType.BombR0 <= id && id <= (int)ChipType.BombR3
                ? FieldAssistant.main.GetNewBomb(id - (int)ChipType.BombR0, transform.position)
                : id == (int)ChipType.Rainbow
                    ? FieldAssistant.main.GetNewRainbow(slot.x, slot.y, transform.position, true, 0)
                    : FieldAssistant.main.GetNewChip(id, transform.position);
            FieldAssistant.main.ReplaceChip(slot, content);
        }

        int DrawItem()
        {
            if (_items.Count == 0)
            {
                return (int)ChipType.BombR0;
            }
            float[] weights = _items.ConvertAll(i => (float)Mathf.Max(0, i.weight)).ToArray();
            return _items[RandFuncs.Sample(weights)].id;
        }
    }
}
