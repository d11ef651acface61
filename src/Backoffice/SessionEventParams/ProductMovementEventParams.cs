/*
 * Payload for the PRODUCT_MOVEMENTS backoffice event: which product moved, how many, through which
 * action and source, under which offer and quest, and the player's levels and one payment slot.
 * The constructor names the event and builds two parameter lists for each instance, so no two
 * events share them.
 */
using System;
using Backoffice;
using Backoffice.SessionData;

namespace Backoffice.SessionEventParams {
    [Serializable]
    public class ProductMovementEventParams:EventParams {
        public int main_level;
        public string movement_source_id;
        public int movement_source_type_id;
        public int product_action_id;
        public int product_count;
        public string product_id;
        public string product_name;
        public string offer_id;
        public string keyid;
        public int quest_order_id;
        public int secondary_level;
        public AdditionalParamsSessionData attributeData;
        public AdditionalParamsSessionData resourceData;
        /// <summary>
        /// Payment data has only one numbered slot: amount, product id and product name, each with
        /// the suffix _1.
        /// </summary>
        public int payment_amount_1;
        public string payment_product_id_1;
        public string payment_product_name_1;

        public ProductMovementEventParams() {
            event_name = "PRODUCT_MOVEMENTS";
            // Holds attribute slots 1, 2, 9 and 10 only. Each entry pairs the enum value cast to
            // int with the slot's name key and value key.
            attributeData = new AdditionalParamsSessionData() {
                new SessionParam((int) AttributesSessionData.attribute_name1, "attribute_name1", "attribute_value1"),
                new SessionParam((int) AttributesSessionData.attribute_name2, "attribute_name2", "attribute_value2"),
                new SessionParam((int) AttributesSessionData.attribute_name9, "attribute_name9", "attribute_value9"),
                new SessionParam((int) AttributesSessionData.attribute_name10, "attribute_name10", "attribute_value10")
            };
            // Holds resource slots 1 to 10 in order. Each pairs an id key and an amount key with
            // the same number, e.g. resource3_id with resource_amount_3.
            resourceData = new AdditionalParamsSessionData() {
                new SessionParam((int) ResourcesSessionData.resource1_id,"resource1_id", "resource_amount_1"),
                new SessionParam((int) ResourcesSessionData.resource2_id,"resource2_id", "resource_amount_2"),
                new SessionParam((int) ResourcesSessionData.resource3_id,"resource3_id", "resource_amount_3"),
                new SessionParam((int) ResourcesSessionData.resource4_id,"resource4_id", "resource_amount_4"),
                new SessionParam((int) ResourcesSessionData.resource5_id,"resource5_id", "resource_amount_5"),
                new SessionParam((int) ResourcesSessionData.resource6_id,"resource6_id", "resource_amount_6"),
                new SessionParam((int) ResourcesSessionData.resource7_id,"resource7_id", "resource_amount_7"),
                new SessionParam((int) ResourcesSessionData.resource8_id,"resource8_id", "resource_amount_8"),
                new SessionParam((int) ResourcesSessionData.resource9_id,"resource9_id", "resource_amount_9"),
                new SessionParam((int) ResourcesSessionData.resource10_id,"resource10_id", "resource_amount_10")
            };
        }

    }
}
