/*
 * Wraps a chip in ice that takes hits from blasts, from matches of the chip and from matches
 * beside it. Initialize sets the hit count and OnFocused stamps the current session event. Every
 * hit goes through Crack, which allows at most one hit per event and none in the event the ice was
 * focused. When the count reaches zero, the ice clears the chip's bonus, detaches and destroys
 * itself.
 */
using Core.InputModule.Handlers;
using Match3Engine.Core.Ability;
using Match3Engine.Core.Ability.Interact;
using Match3Engine.ObjectPool;
using UnityEngine;

namespace Match3Engine.Abilities
{
    /// <summary>
    /// Ice around a new acorn: the acorn falls and can be swapped as usual, but the first match
    /// beside it or blast only breaks the ice.
    /// </summary>
    public class IceChestnutAbility : Ability
    {
        [SerializeField]
        private SpriteRenderer _bodyRenderer;

        /// <summary>
        /// Re-stamped on each counted hit, so a match and a blast landing in the same event cost
        /// the ice only one hit.
        /// </summary>
        private int _eventCountBorn;
        private int _power;

        /// <summary>
        /// Takes the ice strength from the cell's ice value; without a cell the ice takes one hit.
        /// </summary>
        public void Initialize(Match3Level.CellData data)
        {
            _lockSwap = false;
            _lockMatch = true;
            _lockGravity = false;
            // Example: an ice value of 0, or no cell data, gives 1 hit; an ice value of 3 gives 3
            // hits.
            _power = data != null ? Mathf.Max(1, data.ice) : 1;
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
        /// Returning false from the input handlers leaves clicks, presses, moves and swaps
        /// unhandled by the ice, unlike honey and ropes.
        /// </summary>
        public override bool OnClick(IHandlerVisitor visitor)
        {
            return false;
        }

        public override bool OnPressDown(IHandlerVisitor visitor)
        {
            return false;
        }

        public override bool OnPressUp(IHandlerVisitor visitor)
        {
            return false;
        }

        public override bool OnMove(IHandlerVisitor visitor, Vector3 position)
        {
            return false;
        }

        public override bool OnSwap(IHandlerVisitor visitor, Side swapSide)
        {
            return false;
        }

        public override bool OnExplode(Explosion type)
        {
            Crack();
            return true;
        }

        public override bool OnMatch()
        {
            Crack();
            return true;
        }

        public override bool OnMatchNear(int nearId)
        {
            Crack();
            return true;
        }

        /// <summary>
        /// One hit per session event.
        /// </summary>
        private void Crack()
        {
            if (_eventCountBorn >= SessionAssistant.EventCount || !SessionAssistant.IsPlaying)
            {
                return;
            }
            _eventCountBorn = SessionAssistant.EventCount;

            SessionAssistant.main.Pool.Pop("IceCrush", new AutoPushParticleEffect.Memento { position = transform.position, rotation = Quaternion.identity });
            // Example: power 2 drops to 1 and Crack returns after the effect; a hit in a later
            // event drops it to 0 and removes the ice.
            if (0 < --_power)
            {
                return;
            }

            // The chip is taken before RemoveAbility detaches the ice from it.
            Chip chip = GetRoot() as Chip;
            GetRoot().RemoveAbility(this);
            if (chip)
            {
                chip.bonus = Chip.BonusType.None;
            }
            Destroy(gameObject);
        }
    }
}
