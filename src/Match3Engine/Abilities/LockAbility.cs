/*
 * Ties ropes around a chip. Each blast on the chip, or match of the chip itself, cuts one rope
 * through Cut, with at most one cut per session event and none in the event the lock was focused.
 * Each cut plays sound, animation and particles and shows the sprite for the ropes left. The last
 * cut reports CollectId to the goal logic, then detaches and destroys the lock.
 */
using Core.InputModule.Handlers;
using Match3Engine.Core.Ability;
using Match3Engine.Core.Ability.Interact;
using Match3Engine.Extension;
using Match3Engine.ObjectPool;
using UnityEngine;

namespace Match3Engine.Abilities
{
    /// <summary>
    /// Ropes tied around a chip: the chip cannot be swapped or fall, but it can be matched. Each
    /// match of the chip or blast on it cuts one rope instead of clearing the chip; the last rope
    /// counts for the lock goal.
    /// </summary>
    public class LockAbility : Ability
    {
        /// <summary>
        /// Id under which the last rope is reported to the goal logic.
        /// </summary>
        public const int CollectId = 30;

        [SerializeField]
        private SpriteRenderer _bodyRenderer;
        [SerializeField]
        private Animation _animationController;
        [SerializeField]
        private Sprite[] _ropeSprites = new Sprite[0];

        private int _ropes;
        private int _eventCountBorn;

        public Animation AnimationController
        {
            get { return _animationController; }
        }

        public void Initialize(int ropes)
        {
            _lockSwap = true;
            _lockMatch = false;
            _lockGravity = true;
            // At least one rope, so a count of 0 or less gives 1.
            _ropes = Mathf.Max(1, ropes);
            SetSkin();
        }

        public override void OnFocused()
        {
            _eventCountBorn = SessionAssistant.EventCount;
        }

        public override void OnUnfocused()
        {
        }

        public override int GetLayer()
        {
            return _bodyRenderer.sortingOrder;
        }

        public override void SetLayer(int layer)
        {
            _bodyRenderer.sortingOrder = layer;
        }

        /// <summary>
        /// Click and swap are handed to the visitor; press, release and move are consumed with no
        /// action.
        /// </summary>
        public override bool OnClick(IHandlerVisitor visitor)
        {
            visitor.OnClick(this);
            return true;
        }

        public override bool OnPressDown(IHandlerVisitor visitor)
        {
            return true;
        }

        public override bool OnPressUp(IHandlerVisitor visitor)
        {
            return true;
        }

        public override bool OnMove(IHandlerVisitor visitor, Vector3 position)
        {
            return true;
        }

        public override bool OnSwap(IHandlerVisitor visitor, Side swapSide)
        {
            visitor.OnSwap(this, swapSide);
            return true;
        }

        public override bool OnExplode(Explosion type)
        {
            Cut();
            return true;
        }

        public override bool OnMatch()
        {
            Cut();
            return true;
        }

        /// <summary>
        /// Cut is not called here, so matches beside the chip leave the ropes alone.
        /// </summary>
        public override bool OnMatchNear(int nearId)
        {
            return false;
        }

        /// <summary>
        /// One rope per session event.
        /// </summary>
        private void Cut()
        {
            // The _ropes check keeps a lock that has already lost its last rope from reporting or
            // removing itself again.
            if (_eventCountBorn >= SessionAssistant.EventCount || !SessionAssistant.IsPlaying || _ropes <= 0)
            {
                return;
            }
            _eventCountBorn = SessionAssistant.EventCount;

            AudioAssistant.Shot("RopeCrush");
            _animationController.PlayAnimation("RopeCrush");
            SessionAssistant.main.Pool.Pop("RopeCrush", new AutoPushParticleEffect.Memento { position = transform.position, rotation = Quaternion.identity });

            // Example: 3 ropes drop to 2 and the sprite at index 1 is shown; when the count
            // reaches 0, the goal is reported instead.
            if (0 < --_ropes)
            {
                SetSkin();
                return;
            }

            SessionAssistant.logic.Collect(new CollectItemData
            {
                id = CollectId,
                item = transform,
                bornPos = transform.position,
                prefabName = "LockCollectEffect",
                upScale = 1f
            });
            GetRoot().RemoveAbility(this);
            Destroy(gameObject);
        }

        private void SetSkin()
        {
            // The sprite index is ropes minus one; with more ropes than sprites, e.g. 4 ropes and
            // 3 sprites, the current sprite is kept.
            if (_ropes - 1 < _ropeSprites.Length)
            {
                _bodyRenderer.sprite = _ropeSprites[_ropes - 1];
            }
        }
    }
}
