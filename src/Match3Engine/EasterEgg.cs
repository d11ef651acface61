/*
 * Runs an egg chip tied to one color, which is collected when it is exploded or when a match of
 * that color happens next to it. Awake and OnDestroy add it to and remove it from the field's item
 * cache. Initialize stores the color and sets the sprite from it. Collect starts CollectRoutine,
 * which raises the matching counter for its duration, hands the egg to the level logic and then
 * removes and destroys it.
 */
using UnityEngine;
using System.Collections;
using Match3Engine.Builder.Resource;
using Core;
using Core.InputModule.Handlers;
using Match3Engine.Core.Ability.Interact;
using Match3Engine.Core;

namespace Match3Engine
{
    public class EasterEgg : Chip
    {
        [SerializeField]
        private SpriteRenderer _bodyRenderer;
        [SerializeField]
        private EasterEggResource _resource;
        private bool _destroyed;

        /// <summary>
        /// Stays -1 until Initialize. DoMatchNear compares the neighbouring match id against this
        /// value.
        /// </summary>
        [SerializeField]
        private int _targetReactionColor = -1;

        protected override void Awake()
        {
            base.Awake();
            FieldAssistant.main.CacheItem(this);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            FieldAssistant.main.RemoveCachedItem(this);
        }

        public void Initialize(int color)
        {
            _destroyed = false;
            _targetReactionColor = color;
            _bodyRenderer.sprite = _resource.sprites[color];
        }

        protected override bool DoClick(IHandlerVisitor visitor)
        {
            visitor.OnClick(this);
            return true;

        }
        protected override bool DoExplode(Explosion type)
        {
            return Collect();
        }

        /// <summary>
        /// Only a match whose id equals the egg's color collects it. Any other id returns false.
        /// </summary>
        protected override bool DoMatchNear(int nearId)
        {
            if (nearId == _targetReactionColor)
                return Collect();
            else
                return false;
        }

        /// <summary>
        /// The _destroyed flag makes the first call start collection and return true. Every later
        /// call returns false without starting another routine.
        /// </summary>
        private bool Collect()
        {
            bool result;
            if (!_destroyed)
            {
                _destroyed = !_destroyed;
                result = true;
                StartCoroutine(CollectRoutine());
            }
            else
            {
                result = false;
            }

            return result;
        }

        private IEnumerator CollectRoutine()
        {
            ++SessionAssistant.main.matching;
            LevelLogic logic = SessionAssistant.logic;
            CollectItemData data = new CollectItemData();
            data.id = id;
            data.item = transform;
            data.bornPos = transform.position;
            data.prefabName = "EasterEggCollectEffect_" + _targetReactionColor;
            data.upScale = 1f;

            bool collecting = logic.Collect(data);

            // When the level logic does not take the item, the egg plays its own destroy animation
            // and crush sound instead, and waits for the animation to end before being removed.
            if (!collecting)
            {
                animations.PlayDestroyAnimation(animController);
                AudioAssistant.Shot("ChipCrush");
                yield return new WaitWhile(() => animController.isPlaying);
            }
            --SessionAssistant.main.matching;
            ParentRemove();
            Destroy(gameObject);
        }
    }
}
