/*
 * Payload for the PURCHASE backoffice event. deposit_currency is USD unless overwritten, and the
 * constructor only sets the event name.
 */
using System;
using Backoffice;

namespace Backoffice.SessionEventParams {
    [Serializable]
    public class PurchaseEventParams:EventParams {
        public float deposit_amount;
        public string deposit_currency = "USD";
        public string offer_id;
        public string internal_transaction_id;

        public PurchaseEventParams() {
            event_name = "PURCHASE";
        }

    }
}
