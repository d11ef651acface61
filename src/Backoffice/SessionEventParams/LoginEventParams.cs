/*
 * Payload for the LOGIN backoffice event, with timezone, device, resolution, level and test-player
 * fields and two lists of extra parameters. The constructor sets the event name. It fills
 * resourceData with resource slots 1 to 5 and attributeData with attribute slot 1. Each entry
 * pairs an enum value cast to int with a name key and a value key.
 */
using System;
using Backoffice;
using Backoffice.SessionData;

namespace Backoffice.SessionEventParams {
    [Serializable]
    public class LoginEventParams:EventParams {
        public string timezone;
        
        public string device_id;
        public string device_description;
        public string os_version;
        public string resolution;
        
        public AdditionalParamsSessionData resourceData;
        public AdditionalParamsSessionData attributeData;
        public string linked_player_id;
        public int main_level;
        public int secondary_level;
        public string device_advertising_id;
        public int is_test_player;

        public LoginEventParams() {
            event_name = "LOGIN";
            // Each instance builds its own lists, so values filled into one event never reach
            // another.
            resourceData = new AdditionalParamsSessionData() {
                new SessionParam((int) ResourcesSessionData.resource1_id,"resource1_id", "resource_amount_1"),
                new SessionParam((int) ResourcesSessionData.resource2_id,"resource2_id", "resource_amount_2"),
                new SessionParam((int) ResourcesSessionData.resource3_id,"resource3_id", "resource_amount_3"),
                new SessionParam((int) ResourcesSessionData.resource4_id,"resource4_id", "resource_amount_4"),
                new SessionParam((int) ResourcesSessionData.resource5_id,"resource5_id", "resource_amount_5")
            };
            attributeData = new AdditionalParamsSessionData() {
                new SessionParam((int) AttributesSessionData.attribute_name1, "attribute_name1", "attribute_value1")
            };
        }

    }
}
