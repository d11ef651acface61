/*
 * Payload for the USER_PROFILE backoffice event: the player's game id, a social type id, a social
 * id and an attribute list. The constructor names the event and fills attributeData with attribute
 * slots 1 to 9. Each entry pairs the enum value cast to int with attribute_nameN and
 * attribute_valueN, and each instance gets its own list.
 */
using System;
using Backoffice;
using Backoffice.SessionData;

namespace Backoffice.SessionEventParams {
    [Serializable]
    public class UserProfileEventParams:EventParams {
        public string user_game_id;
        /// <summary>
        /// Defaults to 1 unless the sender overwrites it.
        /// </summary>
        public int social_type_id = 1;
        public string social_id;
        public AdditionalParamsSessionData attributeData;
        public UserProfileEventParams() {
            event_name = "USER_PROFILE";
            // Stops at slot 9; slot 10 is not included.
            attributeData = new AdditionalParamsSessionData() {
                new SessionParam((int) AttributesSessionData.attribute_name1, "attribute_name1", "attribute_value1"),
                new SessionParam((int) AttributesSessionData.attribute_name2, "attribute_name2", "attribute_value2"),
                new SessionParam((int) AttributesSessionData.attribute_name3, "attribute_name3", "attribute_value3"),
                new SessionParam((int) AttributesSessionData.attribute_name4, "attribute_name4", "attribute_value4"),
                new SessionParam((int) AttributesSessionData.attribute_name5, "attribute_name5", "attribute_value5"),
                new SessionParam((int) AttributesSessionData.attribute_name6, "attribute_name6", "attribute_value6"),
                new SessionParam((int) AttributesSessionData.attribute_name7, "attribute_name7", "attribute_value7"),
                new SessionParam((int) AttributesSessionData.attribute_name8, "attribute_name8", "attribute_value8"),
                new SessionParam((int) AttributesSessionData.attribute_name9, "attribute_name9", "attribute_value9")
            };
        }

    }
}
