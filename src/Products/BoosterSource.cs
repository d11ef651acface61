/*
 * Product source that adds count boosters of m_BoosterType through GameController when a product
 * runs, and loads its product UI through ProductUI from the m_UI prefab reference.
 */
using UnityEngine;

namespace Products
{
    /// <summary>
    /// Grants boosters of one type.
    /// </summary>
    [CreateAssetMenu(menuName = "Products/Sources/BoosterSource")]
    public class BoosterSource : ProductSource
    {
        [SerializeField] protected BoosterType m_BoosterType;

        [SerializeField] protected AssetBundleGameObject m_UI;

        public override void DoAction(int count)
        {
            MonoSingleton<GameController>.Instance.AddBooster(m_BoosterType, count);
        }

        public override UIBaseProduct GetUI()
        {
            return ProductUI.Load(m_UI);
        }
    }
}
