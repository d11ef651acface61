// Stand-in for SimpleJSON's JSONData: a leaf value of the JSON tree (string, number, true/false or null).
using System.Text;

namespace SimpleJSON
{
	public class JSONData : JSONNode
	{
		internal enum Kind
		{
			String,
			Number,
			Bool,
			Null
		}

		string m_Data;

		Kind m_Kind;

		public JSONData(string aData)
		{
			m_Data = aData ?? "";
			m_Kind = Kind.String;
		}

		internal JSONData(string aData, Kind kind)
		{
			m_Data = aData;
			m_Kind = kind;
		}

		internal static JSONData CreateNull()
		{
			return new JSONData("", Kind.Null);
		}

		public override string Value
		{
			get { return m_Data; }
			set
			{
				m_Data = value ?? "";
				m_Kind = Kind.String;
			}
		}

		internal override bool IsNullValue => m_Kind == Kind.Null;

		internal override void WriteTo(StringBuilder builder)
		{
			switch (m_Kind)
			{
				case Kind.Number:
				case Kind.Bool:
					builder.Append(m_Data);
					break;
				case Kind.Null:
					builder.Append("null");
					break;
				default:
					builder.Append('\"').Append(Escape(m_Data)).Append('\"');
					break;
			}
		}
	}
}
