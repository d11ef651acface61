/*
 * Puts a honey layer on a cell that holds its chip in place and is cleared once, by a blast or by
 * a match beside it. Initialize locks the chip and registers the honey with the field's cache.
 * OnFocused stamps the session event the honey arrived in and draws its border. Clear checks that
 * stamp, plays effects, reports the goal item, notifies honey listeners, detaches and destroys the
 * honey, and then has the neighbouring honey redraw.
 */
using Core.InputModule.Handlers;
using Match3Engine.Assemblage;
using Match3Engine.Core.Ability;
using Match3Engine.Core.Ability.Interact;
using Match3Engine.Core.EventSystem;
using Match3Engine.ObjectPool;
using UnityEngine;

namespace Match3Engine.Abilities
{
    /// <summary>
    /// Honey poured over a cell: the chip under it can neither be swapped, matched nor fall. A
    /// match beside it or any blast clears the honey (and only the honey). The honey counts for
    /// the honey goal and its border follows the honey around it.
    /// </summary>
    public class HoneyAbility : Ability
    {
        [SerializeField]
        private SpriteRenderer _bodyRenderer;
        [SerializeField]
        private BorderedTile _border;

        /// <summary>
        /// Session event count when the honey was focused; Clear ignores every call until
        /// EventCount moves past it. Example: focused at 5, a blast in event 5 is ignored and one
        /// in event 6 clears.
        /// </summary>
        private int _eventCountBorn;
        /// <summary>
        /// Set as soon as Clear passes its guard, so no later blast or match can run the clear a
        /// second time.
        /// </summary>
        private bool _destroyed;

        public void Initialize()
        {
            _lockSwap = true;
            _lockMatch = true;
            _lockGravity = true;
            _destroyed = false;
            FieldAssistant.main.CacheItem(this);
        }

        private void OnDestroy()
        {
            if (FieldAssistant.main)
            {
                FieldAssistant.main.RemoveCachedItem(this);
            }
        }

        public override void OnFocused()
        {
            _eventCountBorn = SessionAssistant.EventCount;
            UpdateBorder();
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

        public override bool OnClick(IHandlerVisitor visitor)
        {
            visitor.OnClick(this);
            return true;
        }

        /// <summary>
        /// Returning true consumes press, release and move without acting on them.
        /// </summary>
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
            Clear(type);
            return true;
        }

        /// <summary>
        /// Returns true without calling Clear, so only OnExplode and OnMatchNear remove the honey.
        /// </summary>
        public override bool OnMatch()
        {
            return true;
        }

        public override bool OnMatchNear(int nearId)
        {
            Clear(Explosion.Fire);
            return true;
        }

        /// <summary>
        /// Shows the border on the sides with no honey next to it.
        /// </summary>
        public void UpdateBorder()
        {
            if (!_border || X < 0)
            {
                return;
            }
            foreach (var pair in Utils.DirMap)
            {
                Slot near = FieldAssistant.main.GetSlot(X + pair.Value[0], Y + pair.Value[1]);
                // A side shows border when GetSlot gives null there or the slot has no honey; e.g.
                // with honey only to the left, only the left border is hidden.
                _border.Env[pair.Key] = near == null || near.GetAbility<HoneyAbility>() == null;
            }
            _border.UpdateState();
        }

        /// <summary>
        /// Once per session event, and not in the event the honey came.
        /// </summary>
        private void Clear(Explosion type)
        {
            if (_destroyed || _eventCountBorn >= SessionAssistant.EventCount || !SessionAssistant.IsPlaying)
            {
                return;
            }
            _destroyed = true;

            // The cell is looked up before the honey is detached and destroyed, so its neighbours
            // can still be reached for the border update at the end.
            Slot slot = FieldAssistant.main.GetSlot(X, Y);
            AudioAssistant.Shot("HoneyCrush");
            SessionAssistant.main.Pool.Pop("HoneyCrush", new AutoPushParticleEffect.Memento { position = transform.position, rotation = Quaternion.identity });

            SessionAssistant.logic.Collect(new CollectItemData
            {
                id = (int)ChipType.Yogurt3x3,
                item = transform,
                bornPos = transform.position,
                prefabName = "HoneyCollectEffect",
                upScale = 1f
            });
            EventManager.Notify<IHoneyEventHandler>(x => x.OnHoneyDestroy(this, type));

            // UpdateNearHoney runs only after RemoveAbility, so the neighbours re-read this cell
            // once the honey is detached from it.
            GetRoot().RemoveAbility(this);
            FieldAssistant.main.RemoveCachedItem(this);
            Destroy(gameObject);

            if (slot)
            {
                Extension.HoneyExtension.UpdateNearHoney(slot);
            }
        }
    }
}
