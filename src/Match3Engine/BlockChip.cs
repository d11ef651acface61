using Match3Engine.Abilities;
using Match3Engine.BlockImpl;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// A crate standing in a cell, maybe with a chip shut inside. Its layers are a block ability:
    /// a match beside it or a blast takes one, and the last one counts for the block goal. When
    /// the crate is gone the chip inside takes the cell.
    /// </summary>
    public class BlockChip : Chip
    {
        [SerializeField]
        private BlockContainer _container;

        protected override void Awake()
        {
            base.Awake();
            chipType = "BlockChip";
            LockSwap = true;
            LockMatch = true;
            FieldAssistant.main.CacheItem(this);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (FieldAssistant.main)
            {
                FieldAssistant.main.RemoveCachedItem(this);
            }
        }

        public void Initialize(int level, Chip content)
        {
            BlockAbility block = ContentAssistant.main.GetItem<BlockAbility>("BlockAbility", transform.position);
            block.Initialize(level);
            AddAbility(block, true);
            if (content)
            {
                _container.Insert(content);
            }
        }

        /// <summary>
        /// The crate's last layer went: the chip inside, if any, takes its place.
        /// </summary>
        protected override void DoFocused()
        {
            Slot slot = parentSlot ? parentSlot.slot : null;
            Chip content = _container.Extract();
            ParentRemove();
            if (content && slot)
            {
                slot.SetChip(content);
            }
            Destroy(gameObject);
            SlotGravity.Reshading();
        }
    }
}
