/*
 * Payload for the SEND_TRANSACTION backoffice event. It has the deposit amount and currency, the
 * offer, package and segment ids, received and bonus amounts, source and payment method ids and
 * the original offer amount. The constructor names the event and builds lists for each instance:
 * attribute slots 8 and 10 and resource slots 1 to 5.
 */
using System;
using Backoffice;
using Backoffice.SessionData;

namespace Backoffice.SessionEventParams {
    [Serializable]
    public class SendTransactionEventParams:EventParams {
        public float deposit_amount;
        /// <summary>
        /// Unlike PurchaseEventParams, no currency default is set here, so the field stays null
        /// until assigned.
        /// </summary>
        public string deposit_currency;
        public string internal_transaction_id;
        public string offer_id;
        public string package_id;
        public string offer_segment_id;
        /// <summary>
        /// Only the first receive and bonus slots exist, each with the suffix _1.
        /// </summary>
        public int receive_amount_1;
        public int bonus_amount_1;
        public AdditionalParamsSessionData attributeData;
        public AdditionalParamsSessionData resourceData;
        public int transaction_source_id;
        public float original_offer_amount;
        public int payment_method_id;
        public int main_level;
        public SendTransactionEventParams() {
            event_name = "SEND_TRANSACTION";
            attributeData = new AdditionalParamsSessionData() {
                new SessionParam((int) AttributesSessionData.attribute_name8, "attribute_name8", "attribute_value8"),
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
