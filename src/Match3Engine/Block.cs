using Core.InputModule.Handlers;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// Something that stands in a slot in place of a chip (wood, stone, a bush...). It has level
    /// hits left; each hit lowers the level, and at zero the block goes and the cell takes chips
    /// again. The field's block grid mirrors the level of every blocked cell.
    /// </summary>
    public class Block : MonoBehaviour
    {
        [System.NonSerialized]
        public Slot slot;
        public int level = 1;
        public int eventCountBorn;
        public Sprite[] sprites;
        public SpriteRenderer sr;

        public virtual void Initialize()
        {
            eventCountBorn = SessionAssistant.EventCount;
            SetLevelSprite();
        }

        /// <summary>
        /// The chip inside this block's cell was matched; true keeps the chip from reacting.
        /// </summary>
        public virtual bool ProcessMatchIn()
        {
            TryCrush();
            return true;
        }

        /// <summary>
        /// A match ended next to this block.
        /// </summary>
        public virtual bool ProcessMatchNear(int nearId)
        {
            TryCrush();
            return true;
        }

        /// <summary>
        /// One hit per session event, and none in the event the block was made in.
        /// </summary>
        public virtual void TryCrush()
        {
            if (level <= 0 || eventCountBorn == SessionAssistant.EventCount)
            {
                return;
            }

            eventCountBorn = SessionAssistant.EventCount;
            AudioAssistant.Shot("BlockCrush");

            FieldAssistant.main.field.blocks[slot.x, slot.y] = --level;
            if (level <= 0)
            {
                Collect();
                slot.SetBlock(null);
                Destroy(gameObject);
                SlotGravity.Reshading();
            }
            else
            {
                SetLevelSprite();
            }
        }

        public virtual bool OnClick(IHandlerVisitor visitor)
        {
            if (this is BerriesBush)
            {
                visitor.OnClick((BerriesBush)this);
            }
            else if (this is MultiBlock)
            {
                visitor.OnClick((MultiBlock)this);
            }
            else
            {
                visitor.OnClick(this);
            }
            return true;
        }

        public virtual bool OnSwap(IHandlerVisitor visitor, Side swapSide)
        {
            if (this is BerriesBush)
            {
                visitor.OnSwap((BerriesBush)this, swapSide);
            }
            else if (this is MultiBlock)
            {
                visitor.OnSwap((MultiBlock)this, swapSide);
            }
            else
            {
                visitor.OnSwap(this, swapSide);
            }
            return true;
        }

        /// <summary>
        /// The collect id reported when the last level goes; -1 reports nothing.
        /// </summary>
        protected virtual int CollectId
        {
            get { return -1; }
        }

        protected void Collect()
        {
            Collect(CollectId);
        }

        protected void Collect(int collectId)
        {
            if (collectId < 0)
            {
                return;
            }

            SessionAssistant.logic.Collect(new CollectItemData
            {
                id = collectId,
                item = transform,
                bornPos = transform.position,
                prefabName = "BlockCollectEffect",
                upScale = 1f
            });
        }

        protected void SetLevelSprite()
        {
            if (sr && sprites != null && 0 < level && level <= sprites.Length)
            {
                sr.sprite = sprites[level - 1];
            }
        }
    }
}
