/*
 * Marks one cell of a path with a border sprite and takes no part in play: every input and board
 * handler returns false without acting, and SetLayer leaves the layer unchanged. Initialize stores
 * a direction, and GetLayer reports one above the body sprite's sorting order. Focusing the
 * ability runs UpdateBorder. It finds this ability's slot, checks each neighbour offset in
 * Utils.DirMap and tells the border which sides have no path cell next to them. The border then
 * redraws from those flags.
 */
using System.Collections.Generic;

using Core.InputModule.Handlers;

using Match3Engine;
using Match3Engine.Assemblage;
using Match3Engine.Core.Ability;
using Match3Engine.Core.Ability.Interact;
using Match3Engine.Utility.Navigation;

using UnityEngine;

namespace Match3Engine.Abilities
{
    /// <summary>
    /// Part of the path
    /// </summary>
    public class PantherPathAbility : Ability, IPathPoint
    {
        [SerializeField]
        private SpriteRenderer _bodyRenderer;
        [SerializeField]
        private BorderedTile _border;

        /// <summary>
        /// Set only through Initialize; nothing in this class reads it.
        /// </summary>
        public Side Direction
        {
            get;
            private set;
        }

        public void Initialize(Side directionSide)
        {
            this.Direction = directionSide;
        }

        public override void OnFocused()
        {
            this.UpdateBorder();
        }

        public override void OnUnfocused()
        {
        }

        /// <summary>
        /// The reported layer follows the body renderer, so an object sorted at 5 reports 6.
        /// SetLayer ignores requests, so this value cannot be changed from outside.
        /// </summary>
        public override int GetLayer()
        {
            return this._bodyRenderer.sortingOrder + 1;
        }

        public override void SetLayer(int layer)
        {
        }

        public override bool OnClick(global::Core.InputModule.Handlers.IHandlerVisitor visitor)
        {
            return false;
        }

        public override bool OnExplode(Explosion type)
        {
            return false;
        }

        public override bool OnMatch()
        {
            return false;
        }

        public override bool OnMatchNear(int nearId)
        {
            return false;
        }

        public override bool OnMove(global::Core.InputModule.Handlers.IHandlerVisitor visitor, Vector3 position)
        {
            return false;
        }

        public override bool OnPressDown(global::Core.InputModule.Handlers.IHandlerVisitor visitor)
        {
            return false;
        }

        public override bool OnPressUp(global::Core.InputModule.Handlers.IHandlerVisitor visitor)
        {
            return false;
        }

        public override bool OnSwap(global::Core.InputModule.Handlers.IHandlerVisitor visitor, Side swapSide)
        {
            return false;
        }

        [ContextMenu("UpdateBorder")]
        public void UpdateBorder()
        {
            // If no slot exists at this ability's X,Y, the border keeps its previous state.
            Slot currSlot = FieldAssistant.main.GetSlot(X, Y);
            if (currSlot != null)
            {
                foreach (KeyValuePair<int, int[]> pair in Utils.DirMap)
                {
                    int[] coords = pair.Value;

                    Slot targetSlot;
                    // Each DirMap value is an x,y offset, so a value of {1, 0} checks the slot one
                    // column to the right.
                    targetSlot = FieldAssistant.main.GetSlot(currSlot.x + coords[0], currSlot.y + coords[1]);
                    // A side is flagged when the neighbour slot is missing or carries no
                    // PantherPathAbility, so edges are drawn only where the path does not
                    // continue. For a cell with path neighbours on just two sides, every other
                    // DirMap key is set to true.
                    _border.Env[pair.Key] = (targetSlot == null || targetSlot.GetAbility<PantherPathAbility>() == null);
                }
                // Called once, after every direction flag is written, so the border redraws from a
                // full set.
                _border.UpdateState();
            }
        }
    }
}
