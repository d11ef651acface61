/*
 * Payload for the PROGRESS_FINISH backoffice event. It carries the category, key and type of a
 * finished progress item, its finish rate, state, time dependence, quest order and player levels,
 * and a bonus fill factor. The constructor names the event and builds three parameter lists for
 * the instance: attribute slots, resource slots and fruit probability slots. The first two hold
 * SessionParam entries, each with a name key and a value key. The fruit list holds
 * CustomSessionParam entries with one key each.
 */
using System;
using Backoffice;
using Backoffice.SessionData;

namespace Backoffice.SessionEventParams {
    [Serializable]
    public class ProgressFinishEventParams:EventParams {
        public string category_id;
        public string category_type;
        /// <summary>
        /// Kept as a string, while bonus_fill_factor below is a float.
        /// </summary>
        public string finish_rate;
        public int is_time_depended;
        public string keyid;
        public string keyname;
        public int main_level;
        /// <summary>
        /// Both state and is_time_depended are plain ints and stay 0 until the sender sets them.
        /// </summary>
        public int state;
        public string progress_type;
        public int quest_order_id;
        public int secondary_level;
        public AdditionalParamsSessionData attributeData;
        public AdditionalParamsSessionData resourceData;
        public float bonus_fill_factor;
        /// <summary>
        /// Uses CustomParamsSessionData, a different list type from the two
        /// AdditionalParamsSessionData fields above.
        /// </summary>
        public CustomParamsSessionData fruitProbabiltyData;
        
        /// <summary>
        /// Each new instance gets its own three lists, so values filled into one event never reach
        /// another.
        /// </summary>
        public ProgressFinishEventParams() {
            event_name = "PROGRESS_FINISH";
            // Lists the ten attribute_name slots, then event_attribute slots 11 to 18, 18 entries
            // in all. Slots 11 to 18 use a different key pattern, event_attributeN_name with
            // event_attributeN_value.
            attributeData = new AdditionalParamsSessionData() {
                new SessionParam((int) AttributesSessionData.attribute_name1, "attribute_name1", "attribute_value1"),
                new SessionParam((int) AttributesSessionData.attribute_name2, "attribute_name2", "attribute_value2"),
                new SessionParam((int) AttributesSessionData.attribute_name3, "attribute_name3", "attribute_value3"),
                new SessionParam((int) AttributesSessionData.attribute_name4, "attribute_name4", "attribute_value4"),
                new SessionParam((int) AttributesSessionData.attribute_name5, "attribute_name5", "attribute_value5"),
                new SessionParam((int) AttributesSessionData.attribute_name6, "attribute_name6", "attribute_value6"),
                new SessionParam((int) AttributesSessionData.attribute_name7, "attribute_name7", "attribute_value7"),
                new SessionParam((int) AttributesSessionData.attribute_name8, "attribute_name8", "attribute_value8"),
                new SessionParam((int) AttributesSessionData.attribute_name9, "attribute_name9", "attribute_value9"),
                new SessionParam((int) AttributesSessionData.attribute_name10, "attribute_name10", "attribute_value10"),
                new SessionParam((int) AttributesSessionData.event_attribute11_name, "event_attribute11_name", "event_attribute11_value"),
                new SessionParam((int) AttributesSessionData.event_attribute12_name, "event_attribute12_name", "event_attribute12_value"),
                new SessionParam((int) AttributesSessionData.event_attribute13_name, "event_attribute13_name", "event_attribute13_value"),
                new SessionParam((int) AttributesSessionData.event_attribute14_name, "event_attribute14_name", "event_attribute14_value"),
                new SessionParam((int) AttributesSessionData.event_attribute15_name, "event_attribute15_name", "event_attribute15_value"),
                new SessionParam((int) AttributesSessionData.event_attribute16_name, "event_attribute16_name", "event_attribute16_value"),
                new SessionParam((int) AttributesSessionData.event_attribute17_name, "event_attribute17_name", "event_attribute17_value"),
                new SessionParam((int) AttributesSessionData.event_attribute18_name, "event_attribute18_name", "event_attribute18_value"),
            };
            // Holds resource slots 1 to 14 and 16 to 18, 17 entries; slot 15 is not included. Each
            // pairs resourceN_id with resource_amount_N.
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
                new SessionParam((int) ResourcesSessionData.resource10_id,"resource10_id", "resource_amount_10"),
                new SessionParam((int) ResourcesSessionData.resource11_id,"resource11_id", "resource_amount_11"),
                new SessionParam((int) ResourcesSessionData.resource12_id,"resource12_id", "resource_amount_12"),
                new SessionParam((int) ResourcesSessionData.resource13_id,"resource13_id", "resource_amount_13"),
                new SessionParam((int) ResourcesSessionData.resource14_id,"resource14_id", "resource_amount_14"),
                new SessionParam((int) ResourcesSessionData.resource16_id,"resource16_id", "resource_amount_16"),
                new SessionParam((int) ResourcesSessionData.resource17_id,"resource17_id", "resource_amount_17"),
                new SessionParam((int) ResourcesSessionData.resource18_id,"resource18_id", "resource_amount_18")
            };
            // Holds fruit probability slots 1 to 6 and 10, seven entries. Each gets its
            // ProgressFinishType value cast to int and one key with the same text as the enum
            // member name.
            fruitProbabiltyData = new CustomParamsSessionData() {
                new CustomSessionParam((int) ProgressFinishType.fruit1_probabilty, "fruit1_probabilty"),
                new CustomSessionParam((int) ProgressFinishType.fruit2_probabilty, "fruit2_probabilty"),
                new CustomSessionParam((int) ProgressFinishType.fruit3_probabilty, "fruit3_probabilty"),
                new CustomSessionParam((int) ProgressFinishType.fruit4_probabilty, "fruit4_probabilty"),
                new CustomSessionParam((int) ProgressFinishType.fruit5_probabilty, "fruit5_probabilty"),
                new CustomSessionParam((int) ProgressFinishType.fruit6_probabilty, "fruit6_probabilty"),
                new CustomSessionParam((int) ProgressFinishType.fruit10_probabilty, "fruit10_probabilty")
            };
        }

    }
}
