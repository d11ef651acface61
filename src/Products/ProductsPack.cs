/*
 * Concrete pack of Product items that can be created from the asset menu. UIRewardPopup uses it as
 * the reward pack.
 */
using UnityEngine;

namespace Products
{
    [CreateAssetMenu(menuName = "Products/Packs/ProductsPack")]
    public class ProductsPack : BaseGenericProductsPack<Product>
    {
    }
}
