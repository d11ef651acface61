/*
 * Implements a chip that can be set off by a visitor click result, an explosion or a destroy
 * request. Once set off, it plays its destroy animation and effects, runs its area explosion,
 * notifies listeners and removes itself. Explode guards the coroutine so that it starts at most
 * once. Matching keeps the session's matching counter in step with this bomb's own state.
 */
using Match3Engine.Explosions;
using System.Collections;
using Match3Engine.Core.Ability.Interact;
using Match3Engine.Core.EventSystem;
using UnityEngine;

namespace Match3Engine
{
    public class Bomb : Chip
    {
        /// <summary>
        /// A static flag shared by all bombs. While it is true, clicks on any bomb do not reach the
        /// visitor.
        /// </summary>
        public static bool LockDoubleTapForBomb;

        [SerializeField]
        private GameObject _fuse;

        /// <summary>
        /// Selects the explosion and impulse maps, the effect prefabs and the sound. Awake clamps
        /// it to 0..3 even if it was set outside the inspector.
        /// </summary>
        [Range(0, 3)]
        public int Radius;

        public int Energy = 2;

        bool _matching;
        IExplosion _explosion;
        /// <summary>
        /// Set to true once and never cleared here, so every Explode call after the first is a
        /// no-op.
        /// </summary>
        private bool _explodeProcessing;

        protected override void Awake()
        {
            base.Awake();

            _matching = false;
            _explodeProcessing = false;

            // Registers the bomb in the field cache; OnDestroy removes it again.
            FieldAssistant.main.CacheItem(this);
            AudioAssistant.Shot("CreateBomb");

            Radius = Mathf.Clamp(Radius, 0, 3);
            // The default area explosion. SetExplosion can replace it, but only a call made before
            // ExplodeRoutine reaches _explosion.Do takes effect.
            _explosion = new MapExplosion(Constants.GetExplosionMap(Radius), Constants.GetImpulseMap(Radius),
                Explosion.Fire);

            animations.PlayIdleAnimation(animController, true);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Releases the matching and animating state if the object is destroyed before
            // ExplodeRoutine finishes. Matching(false) does nothing if the bomb was not matching.
            Matching(false);
            Animating(false);

            FieldAssistant.main.RemoveCachedItem(this);
        }

        public void SetExplosion(IExplosion explosion)
        {
            _explosion = explosion;
        }

        public void ShowFuse()
        {
            _fuse.SetActive(true);
        }

        public void HideFuse()
        {
            _fuse.SetActive(false);
        }

        public void Explode()
        {
            if (_explodeProcessing == false)
            {
                _explodeProcessing = !_explodeProcessing;
                StartCoroutine(ExplodeRoutine());
            }
        }
		
		/// <summary>
		/// A destroy request does not remove the bomb directly. It detonates it instead, and the
		/// notify argument is ignored.
		/// </summary>
		public override void DestroyChip(bool notify = true)
		{
			Explode();
		}

        protected override void DoFocused()
        {
            ShowFuse();
            animations.PlayIdleAnimation(animController, false);
            base.DoFocused();
        }

        protected override void DoUnocused()
        {
            HideFuse();
            animController.Stop();
            base.DoUnocused();
        }

        /// <summary>
        /// Returns true even when the click is swallowed because of the lock flag or an explosion
        /// already in progress.
        /// </summary>
        protected override bool DoClick(global::Core.InputModule.Handlers.IHandlerVisitor visitor)
        {
            if (!LockDoubleTapForBomb && !_explodeProcessing)
            {
                visitor.OnClick(this);
            }
            return true;
        }

        protected override bool DoExplode(Explosion type)
        {
            Explode();
            return true;
        }

        IEnumerator ExplodeRoutine()
        {
            SessionAssistant.EventCount++;
            Matching(true);
            Animating(true);
            animations.PlayDestroyAnimation(animController, false);

            // Crush and blot effects play only when the effect array has an entry for this radius.
            if (Radius < Constants.BombCrushEffects.Length)
            {
                DoCrushEffect();
                DoBlotEffect();
            }

            // Caps the sound index at 3, the largest allowed radius.
            AudioAssistant.Shot(Constants.BombCrushSounds[Mathf.Min(3, Radius)]);

            yield return _explosion.Do(this);

            // The slot is read before ParentRemove, so the notifications below can still name the
            // slot the bomb occupied.
            Slot effectedSlot = parentSlot.slot;

            ParentRemove();
            if (effectedSlot != null)
            {
                EventManager.Notify<IJellyEventHandler>(n => n.OnChipDestroy(effectedSlot));
                EventManager.Notify<IBombDestroyHandler>(n => n.OnBomb(Radius, _explosion, effectedSlot));
            }

            Matching(false);
            Animating(false);
            Destroy(gameObject);
        }

        void DoCrushEffect()
        {
            SessionAssistant.main.Pool.Pop(Constants.BombCrushEffects[Radius], new ObjectPool.AutoPushParticleEffect.Memento
            {
                position = transform.position,
                rotation = Quaternion.identity
            });
        }

        void DoBlotEffect()
        {
            SessionAssistant.main.Pool.Pop(Constants.BombBlotEffects[Radius], new ObjectPool.AutoPushParticleEffect.Memento
            {
                position = transform.position,
                rotation = Quaternion.identity
            });
        }

        /// <summary>
        /// Changes the session counter only on a real transition. For example, Matching(true)
        /// called twice adds 1, and a later Matching(false) subtracts 1, so the counter stays
        /// balanced.
        /// </summary>
        void Matching(bool value)
        {
            if (_matching != value)
            {
                _matching = value;
                matching = _matching;

                if (value)
                {
                    SessionAssistant.main.matching++;
                }
                else
                {
                    SessionAssistant.main.matching--;
                }
            }
        }
    }
}
