/*
 * A user-named event whose values live in customParams. Only the named constructor creates that
 * list; the parameterless one leaves it null.
 */
using Backoffice.SessionData;

namespace Backoffice.SessionEventParams
{
    [System.Serializable]
    public class CustomEventParams : EventParams
    {
        public CustomParamsSessionData customParams;

        public CustomEventParams() : base() { }

        public CustomEventParams(string event_name) : base()
        {
            this.event_name = event_name;
            this.customParams = new CustomParamsSessionData();
        }
    }
}
