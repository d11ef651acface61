/*
 * Payload for the SET_LEVEL backoffice event: a level id, a level type id and a resource list. The
 * constructor fills that list with slots 1 to 5, each pairing resourceN_id with resource_amount_N,
 * and builds it fresh for each instance.
 */
using System;
using Backoffice;
using Backoffice.SessionData;

namespace Backoffice.SessionEventParams {
    [Serializable]
    public class SetLevelEventParams:EventParams {
        public int level_id;
        public int level_type_id;
        public AdditionalParamsSessionData resourceData;
        public SetLevelEventParams() {
            event_name = "SET_LEVEL";
            // These are the same five resource slots as the login event.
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
