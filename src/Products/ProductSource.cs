/*
 * Base asset for what a product grants. It carries serialized ids and a name, applies a count in
 * DoAction, reports availability through CanBeDone (true by default) and supplies its UI through
 * GetUI.
 */
using UnityEngine;

namespace Products
{
    public abstract class ProductSource : ScriptableObject
    {
        /// <summary>
        /// Equals an analytics product-action constant.
        /// </summary>
        public const int MissingDays = AnalyticsConstants.GS_PRODUCT_ACTION_RECEIVED_AS_REWARD;

        [SerializeField] protected string m_Id;
        [SerializeField] protected int m_ProductId;
        [SerializeField] protected string m_ProductName;

        public string Id
        {
            get { return m_Id; }
        }

        public int ProductId
        {
            get { return m_ProductId; }
        }

        public string ProductName
        {
            get { return m_ProductName; }
        }

        public abstract void DoAction(int count);

        public virtual bool CanBeDone()
        {
            return true;
        }

        public abstract UIBaseProduct GetUI();
    }
}
