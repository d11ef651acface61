using UnityEngine;

namespace Products
{
    /// <summary>
    /// Pack of which one product is drawn, e.g. a daily gift.
    /// </summary>
    [CreateAssetMenu(menuName = "Products/Packs/WeightedProductsPack")]
    public class WeightedProductsPack : BaseGenericProductsPack<WeightedProduct>
    {
        [System.NonSerialized] private WeightedCollection<WeightedProduct> m_WeightedProducts;

        /// <summary>
        /// The products for a weighted draw, built on first use.
        /// </summary>
        public WeightedCollection<WeightedProduct> WeightedProducts
        {
            get
            {
                if (m_WeightedProducts == null)
                {
                    m_WeightedProducts = new WeightedCollection<WeightedProduct>();
                    m_WeightedProducts.Collection.AddRange(Products);
                }
                return m_WeightedProducts;
            }
        }
    }
}
