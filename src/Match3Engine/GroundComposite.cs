using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// Mud standing in a cell with diamonds buried in it. Each hit digs out one diamond; once none
    /// is left each hit takes one layer of mud, and with the last layer the cell is free.
    /// </summary>
    public class GroundComposite : MonoBehaviour, IContentComposite
    {
        private readonly List<ContentItem> _contents = new List<ContentItem>();
        private Chip _chip;
        private int _level;

        public SlotForChip parentSlot
        {
            get { return _chip ? _chip.parentSlot : null; }
        }

        void Awake()
        {
            _chip = GetComponent<Chip>();
            FieldAssistant.main.CacheItem(this);
        }

        void OnDestroy()
        {
            if (FieldAssistant.main)
            {
                FieldAssistant.main.RemoveCachedItem(this);
            }
        }

        public void Initialize(int level, int diamonds)
        {
            _level = Mathf.Max(1, level);
            for (int i = 0; i < diamonds; i++)
            {
                ContentItem item = ContentAssistant.main.GetItem<ContentItem>("Diamond", transform.position);
                item.transform.SetParent(transform, true);
                item.SetGround(this);
                _contents.Add(item);
            }
        }

        public Slot GetSlot()
        {
            return parentSlot ? parentSlot.slot : null;
        }

        public void ParentRemove()
        {
            if (_chip)
            {
                _chip.ParentRemove();
            }
        }

        /// <summary>
        /// One hit; returns true while something was left to hit.
        /// </summary>
        public bool Attack()
        {
            _contents.RemoveAll(c => !c || c.Dug);
            if (0 < _contents.Count)
            {
                _contents[0].Attack();
                _contents.RemoveAt(0);
                return true;
            }

            if (--_level <= 0)
            {
                Slot slot = GetSlot();
                ParentRemove();
                Destroy(gameObject);
                if (slot)
                {
                    Core.EventSystem.EventManager.Notify<Core.EventSystem.IJellyEventHandler>(n => n.OnChipDestroy(slot));
                }
            }
            return true;
        }
    }
}
