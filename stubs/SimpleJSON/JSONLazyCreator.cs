// Stand-in for SimpleJSON's lazy node: what a missing key or index reads as; equals null, and joins its parent once written to.
namespace SimpleJSON
{
	/// <summary>
	/// Number and bool reads leave the parent unchanged; SimpleJSON's lazy node stores a default.
	/// </summary>
	internal class JSONLazyCreator : JSONNode
	{
		JSONNode m_Node;

		readonly string m_Key;

		public JSONLazyCreator(JSONNode aNode)
		{
			m_Node = aNode;
		}

		public JSONLazyCreator(JSONNode aNode, string aKey)
		{
			m_Node = aNode;
			m_Key = aKey;
		}

		void Set(JSONNode aVal)
		{
			if ((object)m_Node == null)
			{
				return;
			}
			if (m_Key == null)
			{
				m_Node.Add(aVal);
			}
			else
			{
				m_Node.Add(m_Key, aVal);
			}
			m_Node = null;
		}

		public override JSONNode this[int aIndex]
		{
			get { return new JSONLazyCreator(this); }
			set
			{
				JSONArray array = new JSONArray();
				array.Add(value);
				Set(array);
			}
		}

		public override JSONNode this[string aKey]
		{
			get { return new JSONLazyCreator(this, aKey); }
			set
			{
				JSONClass obj = new JSONClass();
				obj.Add(aKey, value);
				Set(obj);
			}
		}

		public override void Add(JSONNode aItem)
		{
			JSONArray array = new JSONArray();
			array.Add(aItem);
			Set(array);
		}

		public override void Add(string aKey, JSONNode aItem)
		{
			JSONClass obj = new JSONClass();
			obj.Add(aKey, aItem);
			Set(obj);
		}

		public override JSONArray AsArray
		{
			get
			{
				JSONArray array = new JSONArray();
				Set(array);
				return array;
			}
		}

		public override JSONClass AsObject
		{
			get
			{
				JSONClass obj = new JSONClass();
				Set(obj);
				return obj;
			}
		}

		internal override bool IsNullValue => true;
	}
}
