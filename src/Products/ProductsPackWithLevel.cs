using UnityEngine;

namespace Products
{
    /// <summary>
    /// Pack granted at a level.
    /// </summary>
    [CreateAssetMenu(menuName = "Products/Packs/ProductsPackWithLevel")]
    public class ProductsPackWithLevel : ProductsPack
    {
        [SerializeField] protected int m_Level;

        public int Level
        {
            get { return m_Level; }
        }
    }
}
