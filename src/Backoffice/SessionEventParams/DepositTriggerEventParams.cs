/*
 * Event named DEPOSIT_TRIGGER with preset resource slots whose ids are 1 to 5 and 15. Callers fill
 * them through resources[id].Set(key, amount). Unset slots are still serialized, as an empty key
 * and the value 0.
 */
using System;
using Backoffice.SessionData;

namespace Backoffice.SessionEventParams
{
    [Serializable]
    public class DepositTriggerEventParams : EventParams
    {
        public int main_level;
        public string internal_transaction_id;
        public string trigger_type;
		public string trigger_type_id;
		public string trigger_id;

		public int action_id;
		public string player_location;

        public string item_id;
        public string item_name;

        public AdditionalParamsSessionData resources;

        public DepositTriggerEventParams() : base()
        {
            this.event_name = "DEPOSIT_TRIGGER";
            // ToJson splices these slots' members into the event's top level, so slot 15 appears
            // as "resource15_id" and "resource_amount_15" beside the other fields.
            resources = new AdditionalParamsSessionData()
            {
                new SessionParam(1,"resource1_id","resource_amount_1"),
                new SessionParam(2,"resource2_id","resource_amount_2"),
                new SessionParam(3,"resource3_id","resource_amount_3"),
                new SessionParam(4,"resource4_id","resource_amount_4"),
                new SessionParam(5,"resource5_id","resource_amount_5"),
                new SessionParam(15,"resource15_id","resource_amount_15"),
            };
        }
    }
}
