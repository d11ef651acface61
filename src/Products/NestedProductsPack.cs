using System.Collections.Generic;
using UnityEngine;

namespace Products
{
    /// <summary>
    /// A pack made of child packs, whose products are those of every child, in child order.
    /// </summary>
    public class NestedProductsPack<T> : BaseProductsPack where T : BaseProductsPack
    {
        [SerializeField] protected List<T> m_ChildPacks = new List<T>();

        public List<T> ChildPacks
        {
            get { return m_ChildPacks; }
        }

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
