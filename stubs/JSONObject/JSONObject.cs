// Stand-in for the JSONObject library (global namespace): builds a JSON object or array and prints it; string values are written as given, without escaping.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class JSONObject
{
	public enum Type
	{
		NULL,
		STRING,
		NUMBER,
		OBJECT,
		ARRAY,
		BOOL
	}

	Type m_Type;

	List<JSONObject> m_List;

	List<string> m_Keys;

	string m_Str;

	float m_N;

	long m_I;

	bool m_UseInt;

	bool m_B;

	public JSONObject()
	{
	}

	public JSONObject(Type t)
	{
		m_Type = t;
		if (t == Type.OBJECT)
		{
			m_Keys = new List<string>();
			m_List = new List<JSONObject>();
		}
		else if (t == Type.ARRAY)
		{
			m_List = new List<JSONObject>();
		}
	}

	static JSONObject CreateString(string value)
	{
		return new JSONObject { m_Type = Type.STRING, m_Str = value };
	}

	static JSONObject CreateNumber(float value)
	{
		return new JSONObject { m_Type = Type.NUMBER, m_N = value };
	}

	static JSONObject CreateInteger(long value)
	{
		return new JSONObject { m_Type = Type.NUMBER, m_N = value, m_I = value, m_UseInt = true };
	}

	static JSONObject CreateBool(bool value)
	{
		return new JSONObject { m_Type = Type.BOOL, m_B = value };
	}

	/// <summary>Appends an array element; a node that is not an array becomes one.</summary>
	public void Add(string str)
	{
		AddElement(CreateString(str));
	}

	void AddElement(JSONObject item)
	{
		if (m_Type != Type.ARRAY)
		{
			m_Type = Type.ARRAY;
			if (m_List == null)
			{
				m_List = new List<JSONObject>();
			}
		}
		m_List.Add(item);
	}

	public void AddField(string name, string val)
	{
		AddFieldObject(name, CreateString(val));
	}

	public void AddField(string name, int val)
	{
		AddFieldObject(name, CreateInteger(val));
	}

	public void AddField(string name, long val)
	{
		AddFieldObject(name, CreateInteger(val));
	}

	public void AddField(string name, float val)
	{
		AddFieldObject(name, CreateNumber(val));
	}

	public void AddField(string name, bool val)
	{
		AddFieldObject(name, CreateBool(val));
	}

	public void AddField(string name, JSONObject obj)
	{
		AddFieldObject(name, obj);
	}

	/// <summary>Appends a field (a repeated name is appended again); a node that is not an object becomes one.</summary>
	void AddFieldObject(string name, JSONObject item)
	{
		if (m_Type != Type.OBJECT)
		{
			if (m_Keys == null)
			{
				m_Keys = new List<string>();
			}
			if (m_Type == Type.ARRAY)
			{
				for (int index = m_Keys.Count; index < m_List.Count; index++)
				{
					m_Keys.Add(index.ToString(CultureInfo.InvariantCulture));
				}
			}
			else if (m_List == null)
			{
				m_List = new List<JSONObject>();
			}
			m_Type = Type.OBJECT;
		}
		m_Keys.Add(name);
		m_List.Add(item);
	}

	public override string ToString()
	{
		StringBuilder builder = new StringBuilder();
		Print(builder);
		return builder.ToString();
	}

	void Print(StringBuilder builder)
	{
		switch (m_Type)
		{
			case Type.STRING:
				builder.Append('\"').Append(m_Str).Append('\"');
				break;
			case Type.NUMBER:
				if (m_UseInt)
				{
					builder.Append(m_I.ToString(CultureInfo.InvariantCulture));
				}
				else if (float.IsNaN(m_N) || float.IsInfinity(m_N))
				{
					builder.Append("null");
				}
				else
				{
					builder.Append(m_N.ToString("R", CultureInfo.InvariantCulture));
				}
				break;
			case Type.BOOL:
				builder.Append(m_B ? "true" : "false");
				break;
			case Type.OBJECT:
				builder.Append('{');
				if (m_List != null)
				{
					for (int index = 0; index < m_List.Count; index++)
					{
						if (index > 0)
						{
							builder.Append(',');
						}
						builder.Append('\"').Append(m_Keys[index]).Append("\":");
						m_List[index].Print(builder);
					}
				}
				builder.Append('}');
				break;
			case Type.ARRAY:
				builder.Append('[');
				if (m_List != null)
				{
					for (int index = 0; index < m_List.Count; index++)
					{
						if (index > 0)
						{
							builder.Append(',');
						}
						m_List[index].Print(builder);
					}
				}
				builder.Append(']');
				break;
			default:
				builder.Append("null");
				break;
		}
	}
}
