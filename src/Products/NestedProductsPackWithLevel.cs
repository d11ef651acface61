using System.Collections.Generic;
using UnityEngine;

namespace Products
{
    /// <summary>
    /// Packs granted at increasing levels, e.g. the chests along an event line.
    /// </summary>
    [CreateAssetMenu(menuName = "Products/Packs/NestedProductsPackWithLevel")]
    public class NestedProductsPackWithLevel : BaseProductsPack
    {
        [SerializeField] protected List<ProductsPackWithLevel> m_ChildPacks = new List<ProductsPackWithLevel>();

        public List<ProductsPackWithLevel> ChildPacks
        {
            get { return m_ChildPacks; }
        }

        /// <summary>
        /// The products of every child pack, in child order.
        /// </summary>
        public override List<BaseProduct> GetBaseProducts()
        {
            var products = new List<BaseProduct>();
            for (int i = 0; i < m_ChildPacks.Count; i++)
            {
                products.AddRange(m_ChildPacks[i].GetBaseProducts());
            }
            return products;
        }
    }
}
