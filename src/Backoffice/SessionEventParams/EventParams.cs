/*
 * Fields shared by every event, each public field written by ToJson as a JSON member. Analytics
 * overwrites session_id and event_order when an event is queued. The other fields are left to the
 * caller or to these defaults.
 */
namespace Backoffice.SessionEventParams
{
    public abstract class EventParams
    {
        public string event_name = string.Empty;
        public long event_ts;
        public int event_order;
        
        public string cluster_id = "0702_02_10_0_0";
	    public string player_id = string.Empty;
		public string session_id = string.Empty;
		public int network_id;
		public string log_source_id = string.Empty;
		public long client_ts;
        public string game_version = "1.3.0";

        public bool is_offline_action = false;
    }
}
