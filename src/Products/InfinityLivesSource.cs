/*
 * Product source that hands count to GameController.UseInfinityLives when a product runs, and
 * loads its product UI through ProductUI from the m_UI prefab reference.
 */
using UnityEngine;

namespace Products
{
    /// <summary>
    /// Grants infinite lives; the count is in seconds.
    /// </summary>
    [CreateAssetMenu(menuName = "Products/Sources/InfinityLivesSource")]
    public class InfinityLivesSource : ProductSource
    {
        [SerializeField] protected AssetBundleGameObject m_UI;

        public override void DoAction(int count)
        {
            MonoSingleton<GameController>.Instance.UseInfinityLives(count);
        }

        public override UIBaseProduct GetUI()
        {
            return ProductUI.Load(m_UI);
        }
    }
}
