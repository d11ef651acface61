using UnityEngine;

namespace Products
{
    /// <summary>
    /// Packs granted at increasing levels, e.g. the chests along an event line.
    /// </summary>
    [CreateAssetMenu(menuName = "Products/Packs/NestedProductsPackWithLevel")]
    public class NestedProductsPackWithLevel : NestedProductsPack<ProductsPackWithLevel>
    {
    }
}
