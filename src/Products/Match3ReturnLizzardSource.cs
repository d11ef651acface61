using Match3Engine;
using UnityEngine;

namespace Products
{
    /// <summary>
    /// Moves the lizards of the running match-3 level back down; usable only while a level runs.
    /// </summary>
    [CreateAssetMenu(menuName = "Products/Sources/Match3ReturnLizzardSource")]
    public class Match3ReturnLizzardSource : ProductSource
    {
        [SerializeField] protected AssetBundleGameObject m_UI;

        public override void DoAction(int count)
        {
            SessionAssistant.logic.ApplyGoods(new ReturnLizards { Count = count });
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
