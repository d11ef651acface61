using System.Collections.Generic;
using UnityEngine;

namespace Products
{
    /// <summary>
    /// Every named products pack of the game (rewards, gifts, deals), found by key.
    /// </summary>
    [CreateAssetMenu(menuName = "Products/ProductsPackStorage")]
    public class ProductsPackStorage : ScriptableObject
    {
        [SerializeField] protected List<BaseProductsPack> m_Packs = new List<BaseProductsPack>();

        /// <summary>
        /// Null when no pack has the key.
        /// </summary>
        public BaseProductsPack GetPack(string key)
        {
            return m_Packs.Find(x => x != null && x.Key == key);
        }

        /// <summary>
        /// Null when no pack has the key or the pack is of another kind.
        /// </summary>
        public T GetPack<T>(string key) where T : BaseProductsPack
        {
            return GetPack(key) as T;
        }
    }
}
