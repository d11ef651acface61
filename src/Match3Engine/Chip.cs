/*
 * Each frame the chip moves toward its parent slot with speed that grows up to a cap, and it holds
 * one unit of the session's gravity counter from the frame it leaves the slot's position until the
 * frame it lands. Click, swap, match, near-match and blast events go through the abilities in
 * top-first order, and the first one that returns true stops the event before the chip's own Do*
 * hook runs. Each lock property combines the chip's own flag with the locks of its abilities.
 * OnDestroy gives back any gravity or animate count the chip still holds and removes it from its
 * slot and from the field's chip list, so the session counters stay balanced.
 */
using System.Collections;
using System.Collections.Generic;
using Match3Engine.Core;
using Match3Engine.Core.Ability;
using Match3Engine.Core.Ability.Interact;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// A piece standing in a slot. The chip follows its parent slot: whenever it is away from the
    /// slot's position it falls there with growing speed (unless it is being destroyed: a rocket
    /// or a mower then moves on its own), and the session counts it as moving until it lands.
    /// Board events reach its abilities first, then the Do* hooks of the chip type. Destroying a
    /// chip is handed to the behaviours on it through DestroyChipFunction.
    /// </summary>
    public class Chip : MonoBehaviour, IAbilityRoot
    {
        public enum BonusType
        {
            None,
            Bonus
        }

        /// <summary>
        /// Added to the fall speed every second; the speed climbs from 0 to MaxVelocity's 17 in
        /// about 17 / 30 ≈ 0.57 s.
        /// </summary>
        const float Acceleration = 30f;
        const float MaxVelocity = 17f;

        /// <summary>
        /// Kept out of Unity serialization, so a cloned chip starts with no slot links.
        /// </summary>
        [System.NonSerialized]
        public SlotForChip parentSlot;
        [System.NonSerialized]
        public SlotForChip prevSlot;

        public string chipType = "None";
        public int id;
        public BonusType bonus;

        /// <summary>
        /// True while falling; matches the one gravity count this chip holds, which Update and
        /// OnDestroy give back.
        /// </summary>
        public bool move;
        /// <summary>
        /// Set once destruction begins; Update stops moving the chip and later DestroyChip calls do
        /// nothing.
        /// </summary>
        public bool destroing;
        public bool swapping;
        public bool swappingAnim;
        public bool matching;
        public bool friable;
        public bool collapseToPowerup;
        public bool explosionStressEnable = true;

        public bool LockDestroy;
        public bool LockReplace;

        public Vector3 defScale = Vector3.one;

        public ChipAnimations animations;
        public Animation animController;
        public GameObject artRoot;
        public ArtRootComponent artRootComponent;

        bool _lockSwap;
        bool _lockMatch;
        bool _lockGravity;
        bool _animating;
        /// <summary>
        /// Fall speed; reset to zero at the start of each new fall, not on landing.
        /// </summary>
        float _velocity;
        /// <summary>
        /// The shake that is running, so that a new impulse can stop it first.
        /// </summary>
        Coroutine _impulseRoutine;

        /// <summary>
        /// Kept in the order abilities were added; Abilities() sorts them top first for events, and
        /// entries may turn into destroyed objects.
        /// </summary>
        readonly List<Ability> _abilities = new List<Ability>();

        public bool LockSwap
        {
            // Locked when the chip's own flag or any ability's LockSwap is set; setting false
            // clears only the chip's own flag.
            get { return _lockSwap || AbilitiesLock(a => a.LockSwap); }
            set { _lockSwap = value; }
        }

        public bool LockMatch
        {
            get { return _lockMatch || AbilitiesLock(a => a.LockMatch); }
            set { _lockMatch = value; }
        }

        public bool LockGravity
        {
            get { return _lockGravity || AbilitiesLock(a => a.LockGravity); }
            set { _lockGravity = value; }
        }

        public bool IsDestroing
        {
            get { return destroing; }
        }

        public int X
        {
            // -1 when the chip has no slot, for both X and Y.
            get { return parentSlot ? parentSlot.slot.x : -1; }
        }

        public int Y
        {
            get { return parentSlot ? parentSlot.slot.y : -1; }
        }

        public bool EmptyAbilityList
        {
            get
            {
                // Drops destroyed abilities before counting, so a destroyed ability cannot keep
                // the list non-empty.
                _abilities.RemoveAll(a => !a);
                return _abilities.Count == 0;
            }
        }

        protected virtual void Awake()
        {
            // Records the scale the prefab came with, before anything changes it.
            defScale = transform.localScale;
            // The shared animation asset is loaded only when none is assigned.
            if (animations == null)
            {
                animations = Resources.Load<ChipAnimations>("Match3/ChipAnimations");
            }
        }

        protected virtual void OnDestroy()
        {
            // Gives back the animate count if this chip still holds one.
            Animating(false);
            // A chip destroyed in the middle of a fall still holds a gravity count; without this
            // release the session would go on counting a fall that never lands.
            if (move)
            {
                move = false;
                if (SessionAssistant.main)
                {
                    SessionAssistant.main.gravity--;
                }
            }
            // The slot is cleared only while it still points to this chip, so a chip that has
            // already taken the slot stays in place.
            if (parentSlot && parentSlot.chip == this)
            {
                parentSlot.chip = null;
            }
            if (FieldAssistant.main)
            {
                FieldAssistant.main.allChips.Remove(this);
            }
        }

        protected virtual void Update()
        {
            // With no slot, during a swap animation, while being destroyed, or outside play, the
            // chip is not moved and does not touch the gravity counter.
            if (!parentSlot || swappingAnim || destroing || !SessionAssistant.main || !SessionAssistant.IsPlaying)
            {
                return;
            }

            Vector3 target = parentSlot.transform.position;
            // A chip that is resting returns early, so it never takes a gravity count.
            if (transform.position == target)
            {
                return;
            }

            // The first frame away from the slot starts a fall: the speed starts from zero and one
            // gravity count is taken.
            if (!move)
            {
                move = true;
                _velocity = 0f;
                SessionAssistant.main.gravity++;
            }

            // Example at 60 fps (dt ≈ 0.0167): the speed grows by 0.5 each frame, to 0.5, 1.0 and
            // so on, and reaches 17 after 34 frames. MoveTowards never overshoots, so the exact
            // check below can succeed.
            _velocity = Mathf.Min(_velocity + Acceleration * Time.deltaTime, MaxVelocity);
            transform.position = Vector3.MoveTowards(transform.position, target, _velocity * Time.deltaTime);

            // Landing gives back the gravity count and plays the landing animation.
            if (transform.position == target)
            {
                move = false;
                SessionAssistant.main.gravity--;
                if (animations != null)
                {
                    animations.PlayLandingAnimation(animController);
                }
            }
        }

        /// <summary>
        /// A chip with behaviours (a simple chip, a juice, a rainbow...) leaves its removal to
        /// their DestroyChipFunction; a plain chip just leaves its slot and is destroyed. A chip
        /// already being destroyed ignores the call.
        /// </summary>
        public virtual void DestroyChip(bool notify = true)
        {
            // Only the first call does anything.
            if (destroing)
            {
                return;
            }

            // Set before handing off, so that Update and the behaviour's coroutine already see the
            // chip as being destroyed.
            destroing = true;
            if (GetComponent<ChipBehaviour>() != null)
            {
                // SendMessage calls DestroyChipFunction on the components of this object that have
                // it, and DontRequireReceiver suppresses the error when none does; the receiver
                // then has to leave the slot and destroy the object itself.
                SendMessage("DestroyChipFunction", notify, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                // The slot is read before ParentRemove clears parentSlot, so the jelly event can
                // still name it.
                Slot slot = parentSlot ? parentSlot.slot : null;
                ParentRemove();
                // IJellyEventHandler listeners hear of the destruction only when notify is true
                // and the chip had a slot.
                if (notify && slot)
                {
                    Core.EventSystem.EventManager.Notify<Core.EventSystem.IJellyEventHandler>(n => n.OnChipDestroy(slot));
                }
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Takes the chip out of its slot; the chip stays where it is until it gets a new slot.
        /// </summary>
        public void ParentRemove()
        {
            if (parentSlot)
            {
                prevSlot = parentSlot;
                // The slot's chip is cleared only if it still points to this chip.
                if (parentSlot.chip == this)
                {
                    parentSlot.chip = null;
                }
                parentSlot = null;
            }
        }

        public void OnFocused()
        {
            // Every ability gets the focus call, top first, before the chip's own hook.
            foreach (Ability ability in Abilities())
            {
                ability.OnFocused();
            }
            DoFocused();
        }

        public void OnUnfocused()
        {
            foreach (Ability ability in Abilities())
            {
                ability.OnUnfocused();
            }
            DoUnocused();
        }

        public bool Click(global::Core.InputModule.Handlers.IHandlerVisitor visitor)
        {
            // The first ability that returns true takes the click; DoClick runs only when no
            // ability took it. Swap, Match, MatchNear and Explode follow the same chain.
            foreach (Ability ability in Abilities())
            {
                if (ability.OnClick(visitor))
                {
                    return true;
                }
            }
            return DoClick(visitor);
        }

        public bool Swap(global::Core.InputModule.Handlers.IHandlerVisitor visitor, Side swapSide)
        {
            foreach (Ability ability in Abilities())
            {
                if (ability.OnSwap(visitor, swapSide))
                {
                    return true;
                }
            }
            return DoSwap(visitor, swapSide);
        }

        public bool Match()
        {
            // With no ability taking it, the default DoMatch destroys the chip.
            foreach (Ability ability in Abilities())
            {
                if (ability.OnMatch())
                {
                    return true;
                }
            }
            return DoMatch();
        }

        public bool MatchNear(int nearId)
        {
            // nearId goes unchanged to each ability and then to DoMatchNear.
            foreach (Ability ability in Abilities())
            {
                if (ability.OnMatchNear(nearId))
                {
                    return true;
                }
            }
            return DoMatchNear(nearId);
        }

        public bool Explode(Explosion type)
        {
            // The explosion type goes to each ability in turn and then to DoExplode.
            foreach (Ability ability in Abilities())
            {
                if (ability.OnExplode(type))
                {
                    return true;
                }
            }
            return DoExplode(type);
        }

        /// <summary>
        /// Shakes the art away from the blast along direction and back; returns the time, delay
        /// included, after which the chip rests again.
        /// </summary>
        public float PlayImpulse(Vector3 direction, float force, float delay = 0f)
        {
            // No shake without art or on an inactive object, where a coroutine cannot start; 0
            // tells the caller there is nothing to wait for.
            if (!artRoot || !gameObject.activeInHierarchy)
            {
                return 0f;
            }

            // Example: force 0.5 gives 0.15 + 0.05 = 0.2 s. Force is clamped only for the
            // duration, so the offset of 0.3 × force keeps growing with force above 1.
            float duration = 0.15f + 0.1f * Mathf.Clamp01(force);
            // A shake that is still running is stopped and the art is put back at rest, so the new
            // shake starts from zero offset.
            if (_impulseRoutine != null)
            {
                StopCoroutine(_impulseRoutine);
                artRoot.transform.localPosition = Vector3.zero;
            }
            _impulseRoutine = StartCoroutine(ImpulseRoutine(direction * (0.3f * force), duration, delay));
            // Example: delay 0.1 and force 1 return 0.1 + 0.25 = 0.35.
            return delay + duration;
        }

        public T GetAbility<T>() where T : Ability
        {
            // Returns the first ability of type T in the order added, skipping destroyed ones, or
            // null.
            foreach (Ability ability in _abilities)
            {
                if (ability && ability is T)
                {
                    return (T)ability;
                }
            }
            return null;
        }

        /// <summary>
        /// Puts the ability on the chip's art, above the chip. Focused abilities start taking
        /// board events at once.
        /// </summary>
        public void AddAbility(Ability ability, bool focus)
        {
            // The ability is added before the layer is worked out, so the count includes it: with
            // art layer L the first ability gets L + 1 and the second L + 2.
            _abilities.Add(ability);
            ability.SetRoot(this);
            ability.transform.SetParent(transform, false);
            ability.transform.localPosition = Vector3.zero;
            // Layer 0 is used when there is no ArtRootComponent.
            int layer = artRootComponent ? artRootComponent.GetOrderLayer() : 0;
            ability.SetLayer(layer + _abilities.Count);
            // An ability added without focus gets OnFocused only later, through OnFocused or
            // FocusTop.
            if (focus)
            {
                ability.OnFocused();
            }
        }

        public void RemoveAbility<T>(T ability) where T : Ability
        {
            // Only an ability that was in the list is unfocused, has its root cleared and passes
            // the focus on; it is not destroyed or moved here.
            if (_abilities.Remove(ability))
            {
                ability.OnUnfocused();
                ability.SetRoot(null);
                FocusTop();
            }
        }

        protected virtual void DoFocused()
        {
        }

        protected virtual void DoUnocused()
        {
        }

        protected virtual bool DoClick(global::Core.InputModule.Handlers.IHandlerVisitor visitor)
        {
            // The default hooks report the chip itself to the visitor and always take the event.
            visitor.OnClick(this);
            return true;
        }

        protected virtual bool DoSwap(global::Core.InputModule.Handlers.IHandlerVisitor visitor, Side swapSide)
        {
            visitor.OnSwap(this, swapSide);
            return true;
        }

        protected virtual bool DoMatch()
        {
            // By default, a match destroys the chip with the jelly notification.
            DestroyChip();
            return true;
        }

        /// <summary>
        /// Friable chips (acorns, grounds...) crumble when a match ends beside them.
        /// </summary>
        protected virtual bool DoMatchNear(int nearId)
        {
            // A chip that is not friable returns false, so a near match leaves it as it is.
            if (friable)
            {
                DestroyChip();
                return true;
            }
            return false;
        }

        protected virtual bool DoExplode(Explosion type)
        {
            // By default, any explosion type destroys the chip.
            DestroyChip();
            return true;
        }

        /// <summary>
        /// Holds the session's animate counter while true; only real changes move the counter.
        /// </summary>
        protected void Animating(bool value)
        {
            // Repeated calls with the same value count once. Without a session nothing is
            // recorded, not even _animating.
            if (_animating == value || !SessionAssistant.main)
            {
                return;
            }

            _animating = value;
            if (value)
            {
                SessionAssistant.main.animate++;
            }
            else
            {
                SessionAssistant.main.animate--;
            }
        }

        /// <summary>
        /// The layer now on top takes the focus: the next ability, or the chip itself.
        /// </summary>
        void FocusTop()
        {
            // After a removal, only the ability now on top gets OnFocused; with no abilities left,
            // the chip's own DoFocused runs.
            List<Ability> abilities = Abilities();
            if (0 < abilities.Count)
            {
                abilities[0].OnFocused();
            }
            else
            {
                DoFocused();
            }
        }

        List<Ability> Abilities()
        {
            // The order is set by Ability.TopFirst; the stored list itself is not reordered.
            return Ability.TopFirst(_abilities);
        }

        bool AbilitiesLock(System.Func<Ability, bool> predicate)
        {
            return Ability.AnyLocks(_abilities, predicate);
        }

        IEnumerator ImpulseRoutine(Vector3 offset, float duration, float delay)
        {
            // The wait happens only for a positive delay.
            if (0f < delay)
            {
                yield return new WaitForSeconds(delay);
            }

            Transform art = artRoot.transform;
            float half = duration * 0.5f;
            float time = 0f;
            while (time < duration)
            {
                time += Time.deltaTime;
                // Triangle envelope: k rises from 0 to 1 over the first half and falls back to 0.
                // Example with duration 0.2 and half 0.1: at 0.05 s and at 0.15 s, k is 0.5.
                // Max(0, …) keeps a last frame past the duration from pushing the art the other
                // way.
                float k = time < half ? time / half : Mathf.Max(0f, (duration - time) / half);
                art.localPosition = offset * k;
                yield return null;
            }
            // The last frame can end with k above 0, so the art is snapped back to rest; clearing
            // the handle marks that no shake is running.
            art.localPosition = Vector3.zero;
            _impulseRoutine = null;
        }
    }
}
