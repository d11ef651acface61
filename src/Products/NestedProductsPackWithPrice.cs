using UnityEngine;

namespace Products
{
    /// <summary>
    /// Several priced packs offered one after another, e.g. one deal per failed attempt.
    /// </summary>
    [CreateAssetMenu(menuName = "Products/Packs/NestedProductsPackWithPrice")]
    public class NestedProductsPackWithPrice : NestedProductsPack<ProductsPackWithPrice>
    {
    }
}
