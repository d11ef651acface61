using System.Collections.Generic;
using Match3Engine.Core.Ability.Interact;
using UnityEngine;

namespace Match3Engine.Core.Ability
{
    /// <summary>
    /// A layer put on a chip or slot (ice, honey, a lock, a block...). The root hands it every
    /// board event and input first; a handler that returns true keeps the event from going
    /// further down. While it is on, its locks add to the root's.
    /// </summary>
    public abstract class Ability : MonoBehaviour, IAbility
    {
        /// <summary>
        /// A root's abilities, the destroyed ones dropped, top-most (last added) first.
        /// </summary>
        public static List<Ability> TopFirst(List<Ability> abilities)
        {
            abilities.RemoveAll(a => !a);
            List<Ability> list = new List<Ability>(abilities);
            list.Reverse();
            return list;
        }

        /// <summary>
        /// Whether any live ability of a root holds the lock the predicate asks about.
        /// </summary>
        public static bool AnyLocks(List<Ability> abilities, System.Func<Ability, bool> predicate)
        {
            return abilities.Exists(a => a && predicate(a));
        }

        protected bool _lockSwap = true;
        protected bool _lockMatch;
        protected bool _lockGravity = true;

        private IAbilityRoot _root;

        public virtual bool LockSwap
        {
            get { return _lockSwap; }
        }

        public virtual bool LockMatch
        {
            get { return _lockMatch; }
        }

        public virtual bool LockGravity
        {
            get { return _lockGravity; }
        }

        /// <summary>
        /// Grid column of the root; -1 while the ability is on no root or its chip is off the
        /// field.
        /// </summary>
        public int X
        {
            get { return _root != null ? _root.X : -1; }
        }

        public int Y
        {
            get { return _root != null ? _root.Y : -1; }
        }

        public IAbilityRoot GetRoot()
        {
            return _root;
        }

        /// <summary>
        /// Called by the root when the ability is added or removed.
        /// </summary>
        public void SetRoot(IAbilityRoot root)
        {
            _root = root;
        }

        public abstract void OnFocused();

        public abstract void OnUnfocused();

        public abstract int GetLayer();

        public abstract void SetLayer(int layer);

        public abstract bool OnClick(global::Core.InputModule.Handlers.IHandlerVisitor visitor);

        public abstract bool OnPressDown(global::Core.InputModule.Handlers.IHandlerVisitor visitor);

        public abstract bool OnPressUp(global::Core.InputModule.Handlers.IHandlerVisitor visitor);

        public abstract bool OnMove(global::Core.InputModule.Handlers.IHandlerVisitor visitor, Vector3 position);

        public abstract bool OnSwap(global::Core.InputModule.Handlers.IHandlerVisitor visitor, Side swapSide);

        public abstract bool OnExplode(Explosion type);

        public abstract bool OnMatch();

        public abstract bool OnMatchNear(int nearId);
    }
}
