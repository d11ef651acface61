/*
 * An abstract product: a serialized count plus the pack that owns it. Subclasses define how it is
 * used, whether it can be used and how its movement is tracked.
 */
using System;
using UnityEngine;

namespace Products
{
    [Serializable]
    public abstract class BaseProduct
    {
        [SerializeField] protected int m_Count;
        /// <summary>
        /// Not serialized; it is assigned through ParentProductsPack.
        /// </summary>
        protected BaseProductsPack m_ParentProductsPack;

        public int Count
        {
            get { return m_Count; }
        }

        public virtual BaseProductsPack ParentProductsPack
        {
            get { return m_ParentProductsPack; }
            set { m_ParentProductsPack = value; }
        }

        public abstract void Use();

        public abstract bool CanBeUsed();

        public abstract void Track(int productActionId);

        public abstract void Track(int productActionId, string adsPlacement);

        public abstract void Track(int productActionId, int count);
    }
}
