/*
 * Holds one int, float or string value and formats it as a JSON literal. Only the field that
 * matches the type tag is meaningful.
 */
namespace Backoffice.SessionData
{
    /// <summary>
    /// Custom value
    /// </summary>
    public struct SParam
    {
        enum ValueType { @int, @string, @float }

        int intValue;
        float floatValue;
        string stringValue;
        ValueType type;

        public SParam(int value)
        {
            this.intValue = value;
            this.floatValue = 0f;
            this.stringValue = string.Empty;
            this.type = ValueType.@int;
        }

        public SParam(float value)
        {
            this.floatValue = value;
            this.intValue = 0;
            this.stringValue = string.Empty;
            this.type = ValueType.@float;
        }

        public SParam(string value)
        {
            this.stringValue = value;
            this.intValue = 0;
            this.floatValue = 0f;
            this.type = ValueType.@string;
        }

        public override string ToString()
        {
            switch (type)
            {
                case ValueType.@int: return intValue.ToString();
                // Strings are quoted and escaped through SimpleJSON. Floats use the invariant
                // culture, so 1.5 prints as 1.5 whatever the device locale.
                case ValueType.@string: return "\"" + SimpleJSON.JSONNode.Escape(stringValue) + "\"";
                case ValueType.@float: return floatValue.ToString(System.Globalization.CultureInfo.InvariantCulture);

                default: return string.Empty;
            }
        }
    }
}
