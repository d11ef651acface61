// Stand-in for SimpleJSON's JSONArray: an ordered list of JSON nodes.
using System.Collections.Generic;
using System.Text;

namespace SimpleJSON
{
	public class JSONArray : JSONNode
	{
		readonly List<JSONNode> m_List = new List<JSONNode>();

		public override JSONNode this[int aIndex]
		{
			get
			{
				if (aIndex < 0 || aIndex >= m_List.Count)
				{
					return new JSONLazyCreator(this);
				}
				return m_List[aIndex];
			}
			set
			{
				if (aIndex < 0 || aIndex >= m_List.Count)
				{
					Add(value);
				}
				else
				{
					m_List[aIndex] = value ?? JSONData.CreateNull();
				}
			}
		}

		public override JSONNode this[string aKey]
		{
			get { return new JSONLazyCreator(this); }
			set { Add(value); }
		}

		public override int Count => m_List.Count;

		public override void Add(string aKey, JSONNode aItem)
		{
			m_List.Add(aItem ?? JSONData.CreateNull());
		}

		public override JSONNode Remove(int aIndex)
		{
			if (aIndex < 0 || aIndex >= m_List.Count)
			{
				return null;
			}
			JSONNode removed = m_List[aIndex];
			m_List.RemoveAt(aIndex);
			return removed;
		}

		internal override void WriteTo(StringBuilder builder)
		{
			builder.Append('[');
			for (int i = 0; i < m_List.Count; i++)
			{
				if (i > 0)
				{
					builder.Append(',');
				}
				m_List[i].WriteTo(builder);
			}
			builder.Append(']');
		}
	}
}
