using Match3Engine.Core.Ability.Interact;
using Match3Engine.ObjectPool;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// A crate that falls like a chip but cannot be swapped or matched. A match beside it or a
    /// blast takes one level; the last one counts for the block goal.
    /// </summary>
    public class BlockChip : Chip
    {
        public const int CollectId = 27;

        public int level = 1;

        [SerializeField]
        private SpriteRenderer _bodyRenderer;
        [SerializeField]
        private Sprite[] _levelSprites = new Sprite[0];

        private int _eventCountBorn;

        protected override void Awake()
        {
            base.Awake();
            chipType = "BlockChip";
            LockSwap = true;
            LockMatch = true;
            _eventCountBorn = SessionAssistant.EventCount;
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
        /// One level per session event.
        /// </summary>
        void Hit()
        {
            if (destroing || _eventCountBorn == SessionAssistant.EventCount)
            {
                return;
            }
            _eventCountBorn = SessionAssistant.EventCount;

            AudioAssistant.Shot("BlockCrush");
            SessionAssistant.main.Pool.Pop("BlockCrush", new AutoPushParticleEffect.Memento { position = transform.position, rotation = Quaternion.identity });

            if (0 < --level)
            {
                if (level - 1 < _levelSprites.Length)
                {
                    _bodyRenderer.sprite = _levelSprites[level - 1];
                }
                return;
            }

            destroing = true;
            SessionAssistant.logic.Collect(new CollectItemData
            {
                id = CollectId,
                item = transform,
                bornPos = transform.position,
                prefabName = "BlockCollectEffect",
                upScale = 1f
            });
            ParentRemove();
            Destroy(gameObject);
        }
    }
}
