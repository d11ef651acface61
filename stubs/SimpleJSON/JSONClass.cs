// Stand-in for SimpleJSON's JSONClass: a JSON object, its keys kept in insertion order.
using System;
using System.Collections.Generic;
using System.Text;

namespace SimpleJSON
{
	public class JSONClass : JSONNode
	{
		readonly List<string> m_Keys = new List<string>();

		readonly Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

		public override JSONNode this[string aKey]
		{
			get
			{
				if (aKey != null && m_Dict.TryGetValue(aKey, out JSONNode node))
				{
					return node;
				}
				return new JSONLazyCreator(this, aKey);
			}
			set { Add(aKey, value); }
		}

		public override JSONNode this[int aIndex]
		{
			get
			{
				if (aIndex < 0 || aIndex >= m_Keys.Count)
				{
					return null;
				}
				return m_Dict[m_Keys[aIndex]];
			}
			set
			{
				if (aIndex >= 0 && aIndex < m_Keys.Count)
				{
					m_Dict[m_Keys[aIndex]] = value ?? JSONData.CreateNull();
				}
			}
		}

		public override int Count => m_Keys.Count;

		public override void Add(string aKey, JSONNode aItem)
		{
			if (string.IsNullOrEmpty(aKey))
			{
				aKey = Guid.NewGuid().ToString();
			}
			Put(aKey, aItem);
		}

		/// <summary>Sets a key as given (the empty key too); a repeated key keeps its first place.</summary>
		internal void Put(string aKey, JSONNode aItem)
		{
			if (!m_Dict.ContainsKey(aKey))
			{
				m_Keys.Add(aKey);
			}
			m_Dict[aKey] = aItem ?? JSONData.CreateNull();
		}

		public override JSONNode Remove(string aKey)
		{
			if (aKey == null || !m_Dict.TryGetValue(aKey, out JSONNode removed))
			{
				return null;
			}
			m_Dict.Remove(aKey);
			m_Keys.Remove(aKey);
			return removed;
		}

		public override JSONNode Remove(int aIndex)
		{
			if (aIndex < 0 || aIndex >= m_Keys.Count)
			{
				return null;
			}
			return Remove(m_Keys[aIndex]);
		}

		internal override void WriteTo(StringBuilder builder)
		{
			builder.Append('{');
			for (int i = 0; i < m_Keys.Count; i++)
			{
				if (i > 0)
				{
					builder.Append(',');
				}
				builder.Append('\"').Append(Escape(m_Keys[i])).Append("\":");
				m_Dict[m_Keys[i]].WriteTo(builder);
			}
			builder.Append('}');
		}
	}
}
