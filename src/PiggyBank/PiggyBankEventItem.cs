/*
 * Keeps a piggy bank balance for a special event, capped at the largest MaxValue among the event's
 * buy parts. The buy parts are filtered once from parts and cached, and the cap is derived from
 * them on first use. Save and Load carry only the balance through an SPiggyBankEvent record.
 * UpdateEvent opens the event popup once the bank is full.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PiggyBank
{
    [CreateAssetMenu(menuName = "SpecialEvent/PiggyBankEventItem")]
    public class PiggyBankEventItem : SpecialEventItem
    {
        /// <summary>
        /// NonSerialized keeps these runtime values out of Unity serialization; of these, only the
        /// balance passes through Save and Load.
        /// </summary>
        [NonSerialized] protected int m_Balance;
        [NonSerialized] protected int m_MaxBalance;
        [NonSerialized] protected bool m_IsFullPopupShown;

        public int ProductMovementSourceType;

        public int Balance
        {
            get { return m_Balance; }
            // Values above the cap are clamped: with MaxBalance 500, setting 650 stores 500.
            // Negative values pass through unchanged.
            set { m_Balance = value > MaxBalance ? MaxBalance : value; }
        }

        public int MaxBalance
        {
            get
            {
                // A cap of 0 counts as not yet computed. It is therefore recomputed on every read
                // while there are no parts or every part's MaxValue is 0.
                if (m_MaxBalance == 0)
                {
                    for (int i = 0; i < BuyIapParts.Count; i++)
                    {
                        var buyIapPart = BuyIapParts[i];
                        if (buyIapPart.MaxValue >= m_MaxBalance)
                            m_MaxBalance = buyIapPart.MaxValue;
                    }
                }

                return m_MaxBalance;
            }
        }

        public bool IsFull
        {
            get { return m_Balance >= m_MaxBalance; }
        }

        public bool IsFullPopupShown
        {
            get { return m_IsFullPopupShown; }
            set { m_IsFullPopupShown = value; }
        }

        protected List<PiggyBankBuyIapEventPart> m_BuyIapParts;

        public List<PiggyBankBuyIapEventPart> BuyIapParts
        {
            get
            {
                // Built once; later changes to parts are not reflected here.
                if (m_BuyIapParts == null)
                {
                    m_BuyIapParts = new List<PiggyBankBuyIapEventPart>();
                    var tmpParts = parts.FindAll(x => x is PiggyBankBuyIapEventPart);
                    for (int i = 0; i < tmpParts.Count; i++)
                    {
                        m_BuyIapParts.Add(tmpParts[i] as PiggyBankBuyIapEventPart);
                    }
                }
                return m_BuyIapParts;
            }
        }

        protected override EventData.SEvent CreateNewSaveData()
        {
            return new EventData.SPiggyBankEvent();
        }

        public override void Save(EventData.SEvent sEventData)
        {
            base.Save(sEventData);

            // The cast expects the record made by CreateNewSaveData and throws
            // InvalidCastException for any other SEvent type.
            var sPiggyBankEvent = (EventData.SPiggyBankEvent)sEventData;
            sPiggyBankEvent.balance = Balance;
        }

        public override void Load(EventData.SEvent sEventData)
        {
            base.Load(sEventData);

            var sPiggyBankEvent = (EventData.SPiggyBankEvent)sEventData;
            // Setting through the property clamps the stored balance to the current cap.
            Balance = sPiggyBankEvent.balance;
        }

        public override void Init()
        {
            Inited = true;
            m_Popup = GetSpecialEventPopup();

            for (int i = 0; i < parts.Count; i++)
            {
                parts[i].Init(this);
            }
        }

        public override void ShowPopup()
        {
            m_Popup.OpenWindowInQueue();
        }

        public PiggyBankBuyIapEventPart GetActiveBuyIapPart()
        {
            PiggyBankBuyIapEventPart activePart = BuyIapParts.Find(x => x.IsActive);
            // Falls back to the first buy part when none is active.
            if (!activePart)
                activePart = BuyIapParts[0];

            return activePart;
        }

        public override void UpdateEvent()
        {
            base.UpdateEvent();
            // The flag is set after showing, so the popup opens at most once until
            // IsFullPopupShown is reset.
            if (IsFull && !m_IsFullPopupShown)
            {
                ShowPopup();
                m_IsFullPopupShown = true;
            }
        }

        public string GetDescription()
        {
            PiggyBankBuyIapEventPart activeBuyIapPart = GetActiveBuyIapPart();
            // GetDescription and GetConfirm both write the balance into the active part's
            // localization info before reading its text, which changes state held by that part.
            activeBuyIapPart.LocalizationInfo.Current = m_Balance;
            return activeBuyIapPart.LocalizationInfo.MainDescription;
        }

        public string GetConfirm()
        {
            PiggyBankBuyIapEventPart activeBuyIapPart = GetActiveBuyIapPart();
            activeBuyIapPart.LocalizationInfo.Current = m_Balance;
            return activeBuyIapPart.LocalizationInfo.ConfirmDescription;
        }
    }
}
