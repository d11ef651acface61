/*
 * Payload for the TRANSACTION_RESULT backoffice event. It reports a transaction's outcome through
 * external and internal ids and a status id, with received and bonus amounts, deposit, offer,
 * segment and main level. The constructor names the event and builds lists for each instance:
 * attribute slots 8, 9 and 10 and resource slots 1 to 5.
 */
using System;
using Backoffice;
using Backoffice.SessionData;

namespace Backoffice.SessionEventParams {
    [Serializable]
    public class TransactionResultEventParams:EventParams {
        public string external_transaction_id;
        public string internal_transaction_id;
        public int transaction_status_id;
        public int receive_amount_1;
        public int bonus_amount_1;
        public int main_level;
        public float deposit_amount;
        /// <summary>
        /// No default currency is set here, so the field stays null until assigned.
        /// </summary>
        public string deposit_currency;
        public string offer_id;
        public string offer_segment_id;
        public AdditionalParamsSessionData attributeData;
        public AdditionalParamsSessionData resourceData;

        public TransactionResultEventParams() {
            event_name = "TRANSACTION_RESULT";
            // Holds the same attribute slots as SEND_TRANSACTION plus slot 9.
            attributeData = new AdditionalParamsSessionData() {
                new SessionParam((int) AttributesSessionData.attribute_name8, "attribute_name8", "attribute_value8"),
                new SessionParam((int) AttributesSessionData.attribute_name9, "attribute_name9", "attribute_value9"),
                new SessionParam((int) AttributesSessionData.attribute_name10, "attribute_name10", "attribute_value10")
            };
            resourceData = new AdditionalParamsSessionData() {
                new SessionParam((int) ResourcesSessionData.resource1_id,"resource1_id", "resource_amount_1"),
                new SessionParam((int) ResourcesSessionData.resource2_id,"resource2_id", "resource_amount_2"),
                new SessionParam((int) ResourcesSessionData.resource3_id,"resource3_id", "resource_amount_3"),
                new SessionParam((int) ResourcesSessionData.resource4_id,"resource4_id", "resource_amount_4"),
                new SessionParam((int) ResourcesSessionData.resource5_id,"resource5_id", "resource_amount_5")
            };
        }

    }
}
