using System;

namespace PiggyBank
{
    /// <summary>
    /// A buy part that takes over once the balance is past its MinValue, up to its MaxValue.
    /// </summary>
    [Serializable]
    public class PiggyBankBuyIapFromMinToMaxEventPart : PiggyBankBuyIapEventPart
    {
        public override bool IsActive
        {
            get { return PiggyBank.Balance > m_MinValue && PiggyBank.Balance <= m_MaxValue; }
        }
    }
}
