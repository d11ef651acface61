using System.Collections.Generic;

namespace BackOfficeSDK
{
    /// <summary>
    /// Parameters of a BackOffice event, kept in three maps by value type as the SDK's sendEvent
    /// takes them.
    /// </summary>
    public class CustomParams
    {
        private readonly Dictionary<string, double> _doubles = new Dictionary<string, double>();
        private readonly Dictionary<string, long> _longs = new Dictionary<string, long>();
        private readonly Dictionary<string, string> _strings = new Dictionary<string, string>();

        /// <summary>
        /// A key added again keeps the last value of its type.
        /// </summary>
        public void AddParam(string key, double value)
        {
            _doubles[key] = value;
        }

        public void AddParam(string key, long value)
        {
            _longs[key] = value;
        }

        public void AddParam(string key, string value)
        {
            _strings[key] = value;
        }

        public Dictionary<string, double> DoubleMap()
        {
            return _doubles;
        }

        public Dictionary<string, long> LongMap()
        {
            return _longs;
        }

        public Dictionary<string, string> StringMap()
        {
            return _strings;
        }
    }
}
