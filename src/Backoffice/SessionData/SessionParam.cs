/*
 * One key/value slot of AdditionalParamsSessionData. The id selects the slot, paramKeyId and
 * paramValueId are the JSON member names, and paramKey and paramValue are what gets written under
 * those names.
 */
namespace Backoffice.SessionData
{
    public class SessionParam
    {
        public int id;

        string paramKeyId;
        string paramKey;
        string paramValueId;
        /// <summary>
        /// Left at its default until a Set call, so an untouched slot prints an empty key and the
        /// value 0.
        /// </summary>
        SParam paramValue;

        public SessionParam(int id, string paramKeyId, string paramValueId)
        {
            this.id = id;
            this.paramKeyId = paramKeyId;
            this.paramValueId = paramValueId;
        }

        public string ParamKeyId { get { return paramKeyId; } }
        public string ParamKey { get { return paramKey; } }
        public string ParamValueId { get { return paramValueId; } }
        public SParam ParamValue { get { return paramValue; } }

        /// <summary>
        /// The two-argument overloads set both the key and the value. The one-argument overloads
        /// change only the value and keep any earlier key.
        /// </summary>
        public void Set(string key, int value)
        {
            paramKey = key;
            paramValue = new SParam(value);
        }

        public void Set(string key, float value)
        {
            paramKey = key;
            paramValue = new SParam(value);
        }

        public void Set(string key, string value)
        {
            paramKey = key;
            paramValue = new SParam(value);
        }

        public void Set(int value)
        {
            paramValue = new SParam(value);
        }

        public void Set(float value)
        {
            paramValue = new SParam(value);
        }

        public void Set(string value)
        {
            paramValue = new SParam(value);
        }
    }
}
