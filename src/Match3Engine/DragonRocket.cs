/*
 * Drives a rocket chip that, once matched or exploded, either blasts its own slot or flies to a
 * slot chosen by DragonRocketMiniLogic and blasts that slot. Initialize must run first: it sets
 * the color id and sprite and builds the explosion that both paths use. Activate starts
 * ActivateRoutine. That routine raises the session's matching and processing counters and lowers
 * each one at a point tied to the chip leaving its slot and the blast finishing. The explosion
 * uses a map sized by explosionRadius and the Fire explosion type.
 */
using UnityEngine;
using System.Collections;
using Match3Engine.Core.Ability.Interact;
using Match3Engine.Builder.Resource;
using Match3Engine.Explosions;
using Core.InputModule.Handlers;
using Match3Engine.Core;

namespace Match3Engine
{
    public class DragonRocket : Chip
    {
        [SerializeField]
        private SpriteRenderer _bodyRenderer;
        [SerializeField]
        [Range(0, 3)]
        private int explosionRadius;

        /// <summary>
        /// Guard that Activate sets once, so that a match and an explosion arriving together start
        /// only one ActivateRoutine. Initialize clears it.
        /// </summary>
        private bool _onProccess;

        private IExplosionInstruction _explosion;

        public void Initialize(int color)
        {
            DragonRocketResource resource = ResourceManager.GetResource<DragonRocketResource>("Match3/DragonRocketResource");
            id = color;

            _onProccess = false;

            _bodyRenderer.sprite = resource.sprites[color];

            // Explosion and impulse maps both come from the same radius, which the inspector
            // limits to 0–3.
            _explosion = new MapExplosionInstruction(Constants.GetExplosionMap(explosionRadius),
                Constants.GetImpulseMap(explosionRadius), explosionRadius, Explosion.Fire);
        }

        protected override void Awake()
        {
            base.Awake();
            Core.EventSystem.EventManager.Notify<Core.EventSystem.IChipEventHandler>(n => n.OnCreated(this));
        }

        protected override void OnDestroy()
        {
            id = 1010;
            base.OnDestroy();
            Core.EventSystem.EventManager.Notify<Core.EventSystem.IChipEventHandler>(n => n.OnDestroyed(this));
        }

        protected override bool DoClick(IHandlerVisitor visitor)
        {
             return base.DoClick(visitor);
                
        }

        protected override bool DoMatch()
        {
            Activate();
            return true;
        }

        protected override bool DoExplode(Explosion type)
        {
            Activate();
            return true;
        }

        public void Activate()
        {
            if (!_onProccess)
            {
                _onProccess = !_onProccess;
                StartCoroutine(ActivateRoutine());
            }
        }

        private IEnumerator ActivateRoutine()
        {
            ++SessionAssistant.main.matching;
            ++SessionAssistant.main.processing;
            ++SessionAssistant.EventCount;
            DragonRocketMiniLogic finder = SessionAssistant.logic.GetMatch3MiniLogic<DragonRocketMiniLogic>();
            Slot targetSlot = finder.GetTarget();
            // No target found, so the rocket detonates on the slot it occupies. The slot is read
            // before ParentRemove is called.
            if (null == targetSlot)
            {
                targetSlot = parentSlot.slot;
                ParentRemove();
                _bodyRenderer.enabled = false;

                yield return _explosion.Do(targetSlot);

                --SessionAssistant.main.matching;
                --SessionAssistant.main.processing;

                Destroy(gameObject);
            }
            else
            {

                targetSlot.ShowSelection();
                // Ban and the Unban after the explosion bracket the whole flight for this target
                // slot.
                finder.TargetBanlist.Ban(targetSlot);
                _bodyRenderer.enabled = false;
                DragonRocketFly rocket = ContentAssistant.main.GetItem<DragonRocketFly>("DragonRocketFly", transform.position);

                rocket.Initialize(id);
                float flyDuration = rocket.FlyTo(targetSlot.transform.position, Vector3.one, 1f);
                // The flight is split into two halves. For example, if FlyTo returns 1.2 s, the
                // chip leaves its slot and matching drops at 0.6 s, and the explosion starts at
                // 1.2 s.
                float freeSlotDuration = flyDuration * 0.5f;

                yield return new WaitForSeconds(freeSlotDuration);

                ParentRemove();
                --SessionAssistant.main.matching;

                yield return new WaitForSeconds(freeSlotDuration);

                yield return _explosion.Do(targetSlot);

                finder.TargetBanlist.Unban(targetSlot);

                // The rocket and this chip are destroyed after the smoke particle's duration, so
                // the smoke can finish playing. Processing is lowered immediately, without waiting
                // for that delay.
                float destroyDelay = rocket.Smoke.main.duration;
                Destroy(rocket.gameObject, destroyDelay);
                Destroy(gameObject, destroyDelay);
                --SessionAssistant.main.processing;
            }
        }
    }
}
