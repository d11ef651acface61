/*
 * Named custom values attached to a CustomEventParams. ToString writes each one as a
 * comma-terminated "key":value member, and ToJson splices these into the event object because of
 * the CustomSerializable attribute. CustomSessionParam holds an id, a key and an SParam value that
 * stays integer 0 until Set replaces it.
 */
using System.Collections.Generic;
using System.Text;

namespace Backoffice.SessionData
{
    [CustomSerializable()]
    [System.Serializable]
    public class CustomParamsSessionData : List<CustomSessionParam>
    {
        /// <summary>
        /// Both indexers search the list and return null when nothing matches. The int indexer
        /// matches the id field, so this[3] is the entry whose id is 3, not the fourth entry.
        /// </summary>
        public CustomSessionParam this[string key]
        {
            get { return Find(x => x.Key == key); }
        }

        public CustomSessionParam this[int id]
        {
            get { return Find(x => x.id == id); }
        }

        /// <summary>
        /// Duplicate ids or keys are not checked, so the indexers return the first match.
        /// </summary>
        public void Add(int id, string key, int value)
        {
            var param = new CustomSessionParam(id,key);
            param.Set(value);
            base.Add(param);       
        }
        public void Add(int id, string key, float value)
        {
            var param = new CustomSessionParam(id, key);
            param.Set(value);
            base.Add(param);
        }
        public void Add(int id, string key, string value)
        {
            var param = new CustomSessionParam(id, key);
            param.Set(value);
            base.Add(param);
        }

        public override string ToString()
        {
            var sb = new StringBuilder();

            foreach (var p in this)
            {
                // Value.ToString already quotes strings, so only the key is quoted here. Key score
                // with int 5 gives "score":5, as output.
                sb.AppendFormat("\"{0}\":{1},", p.Key, p.Value.ToString());
            }

            return sb.ToString();
        }
    }

    public class CustomSessionParam
    {
        public int id;
        string key;
        SParam value;

        public CustomSessionParam(int id, string key)
        {
            this.id = id;
            this.key = key;
            value = new SParam(0);
        }

        public string Key { get { return key; } }
        public SParam Value { get { return value; } }

        public void Set(int value)
        {
            this.value = new SParam(value);
        }
        public void Set(float value)
        {
            this.value = new SParam(value);
        }
        public void Set(string value)
        {
            this.value = new SParam(value);
        }
    }
}
