/*
 * Hand-written JSON and file-content helpers for the event pipeline. ToJson walks an object's
 * public fields through reflection and formats each one itself. The array overload joins objects
 * into the JSON array that SaveEvents writes to disk. Encrypt and Decrypt form a reversible
 * character shift used when the storage's IsEncrypt is set, and the IsJson checks let Responce
 * choose how to parse a reply.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace Backoffice
{
    public static class SerializeHelper
    {
        /// <summary>
        /// Returns the first attribute, inherited ones included, that is a T, or null when there is
        /// none.
        /// </summary>
        public static T GetCustomAttribute<T>(this MemberInfo info) where T : Attribute
        {
            var attributes = info.GetCustomAttributes(true);
            foreach (var a in attributes)
            {
                if (a is T)
                    return (T)a;
            }
            return (T)(object)null;
        }

        public static string ToJson(object target)
        {
            var targetType = target.GetType();
            var stringBuilder = new StringBuilder();
            stringBuilder.Append('{');
            var fields = targetType.GetFields();

            for (int i = 0; i < fields.Length; i++)
            {
                var field = fields[i];
                object value = field.GetValue(target);

                var type = field.FieldType;
                var attr = type.GetCustomAttribute<CustomSerializableAttribute>();

                // Fields whose type is not serializable are skipped. Serializable types other than
                // string and bool are formatted directly, not expanded, so a long prints as digits
                // and a float as 1.5 in the invariant culture.
                if (type.IsSerializable)
                {
                    if (attr == null)
                        stringBuilder.AppendFormat(CultureInfo.InvariantCulture, type == typeof(string)?"\"{0}\":\"{1}\",": "\"{0}\":{1},", field.Name,(type != typeof(bool))?(type == typeof(string) ? SimpleJSON.JSONNode.Escape((string)value) : value): value.ToString().ToLower() );
                    else
                        stringBuilder.Append(value.ToString());
                }
            }

            // Drops the comma left after the last member, whether it came from a field or from a
            // spliced list.
            stringBuilder.Remove(stringBuilder.Length - 1, 1);
            stringBuilder.Append('}');

            return stringBuilder.ToString();
        }

        /// <summary>
        /// SaveEvents passes an EventParams array, which selects this overload through array
        /// covariance. An empty array gives [].
        /// </summary>
        public static string ToJson(object[] target)
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.Append('[');

            for (int i = 0; i < target.Length; i++)
            {
                var p = target[i];
                stringBuilder.Append(ToJson(p));
                if (i < target.Length - 1)
                    stringBuilder.Append(',');
            }

            stringBuilder.Append(']');
            return stringBuilder.ToString();
        }

        public static byte[] Encrypt(string str)
        {
            var resultStr = new StringBuilder();
            for (int i = 0; i < str.Length; i++)
            {
                // Shifts every UTF-16 code unit up by 111, wrapping past 0xFFFF, and Decrypt
                // shifts it back. So 'A' (65) becomes 176 and then returns to 65.
                char chrm = (char)(str[i] + 111);
                resultStr.Append(chrm);
            }

            return Encoding.Unicode.GetBytes(resultStr.ToString());
        }
        public static string Decrypt(byte[] bytes)
        {
            string str = Encoding.Unicode.GetString(bytes);
            var resultStr = new StringBuilder();
            for (int i = 0; i < str.Length; i++)
            {
                char chrm = (char)(str[i] - 111);
                resultStr.Append(chrm);
            }

            return resultStr.ToString();
        }

        /// <summary>
        /// Only the first and last characters are checked, with no trimming, so neither " [1]" nor
        /// "[1" counts as an array.
        /// </summary>
        public static bool IsJsonArray(this string json)
        {
            if (string.IsNullOrEmpty(json))
                return false;

            if (json[0] == '{')
                return false;

            if (json[0] == '[' && json[json.Length - 1] == ']')
                return true;

            return false;
        }
        public static bool IsJsonObject(this string json)
        {
            if (string.IsNullOrEmpty(json))
                return false;

            if (json[0] == '{' && json[json.Length - 1] == '}')
                return true;

            return false;
        }
    }
}
