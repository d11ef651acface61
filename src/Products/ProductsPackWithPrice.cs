using UnityEngine;

namespace Products
{
    /// <summary>
    /// Pack sold for a number of coins.
    /// </summary>
    [CreateAssetMenu(menuName = "Products/Packs/ProductsPackWithPrice")]
    public class ProductsPackWithPrice : ProductsPack
    {
        [SerializeField] protected int m_Price;

        public int Price
        {
            get { return m_Price; }
        }
    }
}
