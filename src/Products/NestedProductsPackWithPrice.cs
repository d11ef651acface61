using System.Collections.Generic;
using UnityEngine;

namespace Products
{
    /// <summary>
    /// Several priced packs offered one after another, e.g. one deal per failed attempt.
    /// </summary>
    [CreateAssetMenu(menuName = "Products/Packs/NestedProductsPackWithPrice")]
    public class NestedProductsPackWithPrice : BaseProductsPack
    {
        [SerializeField] protected List<ProductsPackWithPrice> m_ChildPacks = new List<ProductsPackWithPrice>();

        public List<ProductsPackWithPrice> ChildPacks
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
