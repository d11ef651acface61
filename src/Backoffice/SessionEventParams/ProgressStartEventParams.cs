/*
 * Payload for the PROGRESS_START backoffice event. It has the same category, key, progress type,
 * time dependence, quest order and level fields as the finish event. It has no finish rate, state,
 * bonus factor or fruit data. The constructor names the event and builds two parameter lists for
 * the instance.
 */
using System;
using Backoffice;
using Backoffice.SessionData;

namespace Backoffice.SessionEventParams {
    [Serializable]
    public class ProgressStartEventParams:EventParams {
        public string category_id;
        public string category_type;
        /// <summary>
        /// A plain int that stays 0 until the sender sets it.
        /// </summary>
        public int is_time_depended;
        public string keyid;
        public string keyname;
        public int main_level;
        public string progress_type;
        public int quest_order_id;
        public int secondary_level;
        public AdditionalParamsSessionData attributeData;
        public AdditionalParamsSessionData resourceData;
        /// <summary>
        /// Each instance gets its own lists, so data written into one event is not shared with
        /// another.
        /// </summary>
        public ProgressStartEventParams() {
            event_name = "PROGRESS_START";
            // Holds attribute slots 1 to 5 and 7 to 10, nine entries; slot 6 is not included. Each
            // pairs the enum value cast to int with attribute_nameN and attribute_valueN.
            attributeData = new AdditionalParamsSessionData() {
                new SessionParam((int) AttributesSessionData.attribute_name1, "attribute_name1", "attribute_value1"),
                new SessionParam((int) AttributesSessionData.attribute_name2, "attribute_name2", "attribute_value2"),
                new SessionParam((int) AttributesSessionData.attribute_name3, "attribute_name3", "attribute_value3"),
                new SessionParam((int) AttributesSessionData.attribute_name4, "attribute_name4", "attribute_value4"),
                new SessionParam((int) AttributesSessionData.attribute_name5, "attribute_name5", "attribute_value5"),
                new SessionParam((int) AttributesSessionData.attribute_name7, "attribute_name7", "attribute_value7"),
                new SessionParam((int) AttributesSessionData.attribute_name8, "attribute_name8", "attribute_value8"),
                new SessionParam((int) AttributesSessionData.attribute_name9, "attribute_name9", "attribute_value9"),
                new SessionParam((int) AttributesSessionData.attribute_name10, "attribute_name10", "attribute_value10")
            };
            // Holds resource slots 1 to 10 in order, each pairing resourceN_id with
            // resource_amount_N. The finish event's list goes on to slot 18.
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
