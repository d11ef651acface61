/*
 * Holds the paired key/value slots of an event and writes them as loose JSON members for ToJson to
 * splice in. The indexer finds a slot by its id, not its position, and returns null when no slot
 * matches. ToString emits two comma-terminated members per slot.
 */
using System.Collections.Generic;
using System.Text;

namespace Backoffice.SessionData
{
    [CustomSerializable()]
    [System.Serializable]
    public class AdditionalParamsSessionData : List<SessionParam>
    {
        public SessionParam this[int i]
        {
            get { return Find(x => x.id == i); }
        }

        public override string ToString()
        {
            var sb = new StringBuilder();

            foreach (var p in this)
            {
                sb.AppendFormat("\"{0}\":\"{1}\",", p.ParamKeyId, p.ParamKey);
                sb.AppendFormat("\"{0}\":{1},", p.ParamValueId, p.ParamValue.ToString());
            }

            return sb.ToString();
        }
    }
}
