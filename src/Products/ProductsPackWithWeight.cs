using UnityEngine;

namespace Products
{
    /// <summary>
    /// Pack drawn at random among others in proportion to its weight.
    /// </summary>
    [CreateAssetMenu(menuName = "Products/Packs/ProductsPackWithWeight")]
    public class ProductsPackWithWeight : ProductsPack, IWeightObject
    {
        [SerializeField] protected float m_Weight = 1f;

        public float Weight
        {
            get { return m_Weight; }
        }
    }
}
