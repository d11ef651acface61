using Products;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// A card that shows one product of a chest's reward.
    /// </summary>
    public class UIAnimatedCard : MonoBehaviour
    {
        public Transform productRoot;

        private UIBaseProduct m_Product;

        public void SetProduct(Product product)
        {
            if (m_Product)
            {
                Destroy(m_Product.gameObject);
            }
            m_Product = this.InstantiateClone(product.Source.GetUI(), productRoot, Sibling.SetAsLastSibling);
            m_Product.Origin = product;
        }
    }
}
