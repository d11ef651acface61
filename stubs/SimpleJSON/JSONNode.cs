// Stand-in for SimpleJSON's JSONNode: the base node of the JSON tree, with lenient value reads, parsing and escaping.
using System;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	public class JSONNode
	{
		public virtual JSONNode this[int aIndex]
		{
			get { return null; }
			set { }
		}

		public virtual JSONNode this[string aKey]
		{
			get { return null; }
			set { }
		}

		public virtual string Value
		{
			get { return ""; }
			set { }
		}

		public virtual int Count => 0;

		public virtual void Add(string aKey, JSONNode aItem)
		{
		}

		public virtual void Add(JSONNode aItem)
		{
			Add("", aItem);
		}

		public virtual JSONNode Remove(string aKey)
		{
			return null;
		}

		public virtual JSONNode Remove(int aIndex)
		{
			return null;
		}

		public virtual int AsInt => int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : 0;

		public virtual long AsLong => long.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out long v) ? v : 0L;

		public virtual float AsFloat => float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : 0f;

		public virtual double AsDouble => double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? v : 0.0;

		public virtual bool AsBool
		{
			get
			{
				string value = Value;
				if (bool.TryParse(value, out bool v))
				{
					return v;
				}
				return !string.IsNullOrEmpty(value);
			}
		}

		public virtual JSONArray AsArray => this as JSONArray;

		public virtual JSONClass AsObject => this as JSONClass;

		/// <summary>True for a node that stands for no value: a missing key's lazy node or a JSON null.</summary>
		internal virtual bool IsNullValue => false;

		/// <summary>Writes the node as compact JSON text.</summary>
		internal virtual void WriteTo(StringBuilder builder)
		{
			builder.Append("null");
		}

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			WriteTo(builder);
			return builder.ToString();
		}

		public static implicit operator JSONNode(string s)
		{
			return s == null ? JSONData.CreateNull() : new JSONData(s);
		}

		public static implicit operator string(JSONNode d)
		{
			return (object)d == null || d.IsNullValue ? null : d.Value;
		}

		public static bool operator ==(JSONNode a, object b)
		{
			if (ReferenceEquals(a, b))
			{
				return true;
			}
			if (b == null)
			{
				return a.IsNullValue;
			}
			if ((object)a == null)
			{
				return b is JSONNode other && other.IsNullValue;
			}
			return false;
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return ReferenceEquals(this, obj) || obj == null && IsNullValue;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>Escapes text for use between the quotes of a JSON string.</summary>
		public static string Escape(string aText)
		{
			if (aText == null)
			{
				return "";
			}
			StringBuilder builder = new StringBuilder(aText.Length + 8);
			foreach (char c in aText)
			{
				switch (c)
				{
					case '\\':
						builder.Append("\\\\");
						break;
					case '\"':
						builder.Append("\\\"");
						break;
					case '\n':
						builder.Append("\\n");
						break;
					case '\r':
						builder.Append("\\r");
						break;
					case '\t':
						builder.Append("\\t");
						break;
					case '\b':
						builder.Append("\\b");
						break;
					case '\f':
						builder.Append("\\f");
						break;
					default:
						if (c < ' ')
						{
							builder.Append("\\u").Append(((int)c).ToString("X4", CultureInfo.InvariantCulture));
						}
						else
						{
							builder.Append(c);
						}
						break;
				}
			}
			return builder.ToString();
		}

		/// <summary>Parses JSON text into a tree; empty text gives null, malformed text throws.</summary>
		public static JSONNode Parse(string aJSON)
		{
			return JSONParser.Parse(aJSON);
		}
	}
}
