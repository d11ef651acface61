/*
 * Product source that adds count of m_CurrencyType through GameController and loads its product UI
 * from the m_UI prefab.
 */
using Assets.Scripts.Core;
using UnityEngine;

namespace Products
{
    /// <summary>
    /// Grants an amount of a soft currency (coins, stars, ...).
    /// </summary>
    [CreateAssetMenu(menuName = "Products/Sources/CurrencySource")]
    public class CurrencySource : ProductSource
    {
        [SerializeField] protected SoftCurrencyType m_CurrencyType;

        [SerializeField] protected AssetBundleGameObject m_UI;

        public override void DoAction(int count)
        {
            MonoSingleton<GameController>.Instance.AddCurrency(count, m_CurrencyType);
            // Saves right after adding, so the new amount is stored without waiting for another
            // save.
            MonoSingleton<StorageController>.Instance.SaveAll();
        }

        public override UIBaseProduct GetUI()
        {
            return ProductUI.Load(m_UI);
        }
    }
}
