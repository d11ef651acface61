/*
 * A product that pairs a count with a ProductSource asset. Use hands the count to the source's
 * DoAction, and CanBeUsed defers to the source's CanBeDone. Each Track overload sends this product
 * and the action id to every IProductHandler through EventManager.
 */
using System;
using Assets.Scripts.Core;
using Match3Engine.Core.EventSystem;
using UnityEngine;

namespace Products
{
    [Serializable]
    public class Product : BaseProduct
    {
        [SerializeField] protected ProductSource m_Source;

        public Product()
        {
        }

        public Product(int count, ProductSource source)
        {
            m_Count = count;
            m_Source = source;
        }

        public ProductSource Source
        {
            get { return m_Source; }
        }

        public override void Use()
        {
            // The source must be set, either by the constructor or through serialization, before
            // Use or CanBeUsed is called.
            m_Source.DoAction(m_Count);
        }

        public override bool CanBeUsed()
        {
            return m_Source.CanBeDone();
        }

        public override void Track(int productActionId)
        {
            EventManager.Notify<IProductHandler>(x => x.TrackProductMovement(this, productActionId));
        }

        public override void Track(int productActionId, string adsPlacement)
        {
            EventManager.Notify<IProductHandler>(x => x.TrackProductMovement(this, productActionId, adsPlacement));
        }
        /// <summary>
        /// The third value is passed unchanged to the handler as its extra argument.
        /// </summary>
        public override void Track(int productActionId, int coins)
        {
            EventManager.Notify<IProductHandler>(x => x.TrackProductMovement(this, productActionId, coins));
        }
    }
}
