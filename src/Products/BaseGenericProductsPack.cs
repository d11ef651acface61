using System.Collections.Generic;
using UnityEngine;

namespace Products
{
    /// <summary>
    /// Pack of products of one kind. Reading Products makes this pack their parent, since the parent
    /// is not serialized.
    /// </summary>
    public class BaseGenericProductsPack<T> : BaseProductsPack where T : BaseProduct
    {
        /// <summary>
        /// Product action ids that packs are tracked with.
        /// </summary>
        public static class Source
        {
            public const int Wheel = AnalyticsConstants.GS_PRODUCT_ACTION_RECEIVED_AS_REWARD;
        }

        [SerializeField] protected List<T> m_Products = new List<T>();

        public List<T> Products
        {
            get
            {
                for (int i = 0; i < m_Products.Count; i++)
                {
                    m_Products[i].ParentProductsPack = this;
                }
                return m_Products;
            }
        }

        public override List<BaseProduct> GetBaseProducts()
        {
            return Products.ConvertAll(x => (BaseProduct)x);
        }

        /// <summary>
        /// Products that cannot be used now are skipped.
        /// </summary>
        public override void Use()
        {
            List<T> products = Products;
            for (int i = 0; i < products.Count; i++)
            {
                if (products[i].CanBeUsed())
                {
                    products[i].Use();
                }
            }
        }

        public override void Track(int productActionId)
        {
            List<T> products = Products;
            for (int i = 0; i < products.Count; i++)
            {
                products[i].Track(productActionId);
            }
        }

        public override void Track(int productActionId, string adsPlacement)
        {
            List<T> products = Products;
            for (int i = 0; i < products.Count; i++)
            {
                products[i].Track(productActionId, adsPlacement);
            }
        }
    }
}
