using UnityEngine;

namespace Products
{
    /// <summary>
    /// Finds a product's UI prefab.
    /// </summary>
    public static class ProductUI
    {
        /// <summary>
        /// Null when no prefab is set or it has no UIBaseProduct.
        /// </summary>
        public static UIBaseProduct Load(AssetBundleGameObject ui)
        {
            GameObject prefab = ui != null ? ui.GetSource() : null;
            return prefab != null ? prefab.GetComponent<UIBaseProduct>() : null;
        }
    }
}
