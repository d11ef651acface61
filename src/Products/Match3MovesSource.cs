using Match3Engine;
using UnityEngine;

namespace Products
{
    /// <summary>
    /// Extra moves for the running match-3 level; usable only while a level runs.
    /// </summary>
    [CreateAssetMenu(menuName = "Products/Sources/Match3MovesSource")]
    public class Match3MovesSource : ProductSource
    {
        [SerializeField] protected AssetBundleGameObject m_UI;

        public override void DoAction(int count)
        {
            SessionAssistant.logic.ApplyGoods(new ExtraMoves { Count = count });
        }

        public override bool CanBeDone()
        {
            return SessionAssistant.logic != null;
        }

        public override UIBaseProduct GetUI()
        {
            return ProductUI.Load(m_UI);
        }
    }
}
