/*
 * Sells the piggy bank's balance through an in-app purchase. BuyIapProduct finds the product by
 * key in IapController's storage, stores the caller's callback, registers this part with
 * EventManager once and starts the purchase. The outcome comes back through ResultTransaction,
 * which pays out on Authorized and then passes the result to the stored callback. The balance and
 * the full-popup flag live on the owning PiggyBankEventItem, which IsActive and IsReadyToBuy read
 * and PayOut changes.
 */
using System;
using IAP;
using Match3Engine.Core.EventSystem;
using UnityEngine;

namespace PiggyBank
{
    /// <summary>
    /// One way to break the piggy bank: buying productKey pays out the whole balance. The part is
    /// the bank's active offer while the balance is at most MaxValue, and it can be bought once the
    /// balance reaches MinValue.
    /// </summary>
    [Serializable]
    public class PiggyBankBuyIapEventPart : EventPart, IPaymentHandler
    {
        private const string LOCALIZATION_SHEET = "Events";

        /// <summary>
        /// Texts come from the Events sheet with Current in place of {0}. Set Current before
        /// reading them, since it is not saved.
        /// </summary>
        [Serializable]
        public class PiggyBankLocalizationInfo
        {
            public string mainDescriptionKey;
            public string confirmDescriptionKey;

            /// <summary>
            /// Balance filled into {0} of the texts.
            /// </summary>
            [NonSerialized] public int Current;

            public string MainDescription
            {
                get { return string.Format(Language.Get(mainDescriptionKey, LOCALIZATION_SHEET), Current); }
            }

            public string ConfirmDescription
            {
                get { return string.Format(Language.Get(confirmDescriptionKey, LOCALIZATION_SHEET), Current); }
            }
        }

        [SerializeField] protected int m_MinValue;
        [SerializeField] protected int m_MaxValue;
        [SerializeField] protected string m_ProductKey;
        [SerializeField] protected PiggyBankLocalizationInfo m_LocalizationInfo = new PiggyBankLocalizationInfo();

        /// <summary>
        /// Holds one caller at a time: a second BuyIapProduct before a final result replaces the
        /// first callback, so the first caller never hears back.
        /// </summary>
        [NonSerialized] private Action<IAPProduct, TXN_RESULT> m_BuyCallback;
        /// <summary>
        /// Keeps AddHandler from running more than once for this part across repeated purchases.
        /// </summary>
        [NonSerialized] private bool m_IsHandlerAdded;

        public int MinValue
        {
            get { return m_MinValue; }
        }

        public int MaxValue
        {
            get { return m_MaxValue; }
        }

        public PiggyBankLocalizationInfo LocalizationInfo
        {
            get { return m_LocalizationInfo; }
        }

        public IAPProduct IapProduct
        {
            get { return MonoSingleton<IapController>.Instance.ProductsStorage.GetItemByProductKey(m_ProductKey); }
        }

        protected PiggyBankEventItem PiggyBank
        {
            get { return EventItem as PiggyBankEventItem; }
        }

        /// <summary>
        /// Virtual so subclasses can narrow the range. With MaxValue 500, a balance of 500 is
        /// active and 501 is not.
        /// </summary>
        public virtual bool IsActive
        {
            get { return PiggyBank.Balance <= m_MaxValue; }
        }

        public bool IsReadyToBuy
        {
            get { return PiggyBank.Balance >= m_MinValue; }
        }

        public override void OnInit()
        {
        }

        /// <summary>
        /// Starts the purchase; the callback hears its final result. A missing product answers
        /// Error at once.
        /// </summary>
        public void BuyIapProduct(Action<IAPProduct, TXN_RESULT> callback)
        {
            IAPProduct product = IapProduct;
            if (product == null)
            {
                Debug.LogWarningFormat("Piggy bank product {0} not found", m_ProductKey);
                callback.SafeCall(null, TXN_RESULT.Error);
                return;
            }
            // Stored before BuyProductID so that a result delivered during that call still finds
            // the callback.
            m_BuyCallback = callback;
            if (!m_IsHandlerAdded)
            {
                EventManager.AddHandler(this);
                m_IsHandlerAdded = true;
            }
            MonoSingleton<IapController>.Instance.BuyProductID(product);
        }

        public void SendTransaction(IAPProduct iapProduct)
        {
        }

        /// <summary>
        /// An authorized purchase of this part's product pays the balance out as coins and empties
        /// the bank.
        /// </summary>
        public void ResultTransaction(IAPProduct iapProduct, TXN_RESULT result, string purchaseName, string paymentId, bool test = false)
        {
            // Pending is not final, so it returns and keeps the callback; results for other
            // product keys do the same.
            if (iapProduct == null || iapProduct.Key != m_ProductKey || result == TXN_RESULT.Pending)
            {
                return;
            }
            if (result == TXN_RESULT.Authorized)
            {
                PayOut(iapProduct);
            }
            // Taken and cleared before the call, so each purchase answers once, and a callback
            // that starts a new purchase keeps its new callback.
            Action<IAPProduct, TXN_RESULT> callback = m_BuyCallback;
            m_BuyCallback = null;
            callback.SafeCall(iapProduct, result);
        }

        public void ResultTransactionProductMovements(IAPProduct iapProduct, RewardsList rewards, int movementSourceTypeId, string movementSourceId)
        {
        }

        private void PayOut(IAPProduct iapProduct)
        {
            // The balance is read before it is zeroed. With a balance of 1500, the player gets
            // 1500 coins, analytics logs 1500 and the bank goes back to 0.
            PiggyBankEventItem piggyBank = PiggyBank;
            int coins = piggyBank.Balance;
            MonoSingleton<GameController>.Instance.AddRewardCoins(coins);
            MonoSingleton<BraredexBackofficeAnalyticsController>.Instance.ProductMovements(AnalyticsConstants.GS_PRODUCT_GOLD_ID, AnalyticsConstants.GS_PRODUCT_GOLD, piggyBank.ProductMovementSourceType, AnalyticsConstants.GS_PRODUCT_ACTION_RECEIVED_FROM_TRANSACTION, coins, 0, iapProduct.Key, piggyBank.id);
            piggyBank.Balance = 0;
            piggyBank.IsFullPopupShown = false;
        }
    }
}
