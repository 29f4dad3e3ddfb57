// What a missing index or key returns: reads as absent (== null), and joins its parent when first set.
namespace SimpleJSON
{
	public class JSONLazyCreator : JSONNode
	{
		private JSONNode m_Node;
		private string m_Key;
		private JSONNode m_Made;

		public JSONLazyCreator(JSONNode aNode)
		{
			m_Node = aNode;
		}

		public JSONLazyCreator(JSONNode aNode, string aKey)
		{
			m_Node = aNode;
			m_Key = aKey;
		}

		// The first node set here goes into the parent (by key in an object, appended in an array);
		// later sets on this placeholder go to that same node.
		private JSONNode Join(JSONNode aNode)
		{
			if (m_Made != null)
				return m_Made;
			m_Made = aNode;
			if (m_Key == null)
				m_Node.Add(aNode);
			else
				m_Node.Add(m_Key, aNode);
			return aNode;
		}

		internal override bool IsAbsent { get { return m_Made == null; } }

		public override JSONNode this[int aIndex]
		{
			get { return m_Made != null ? m_Made[aIndex] : new JSONLazyCreator(this); }
			set { Join(new JSONArray())[aIndex] = value; }
		}

		public override JSONNode this[string aKey]
		{
			get { return m_Made != null ? m_Made[aKey] : new JSONLazyCreator(this, aKey); }
			set { Join(new JSONClass())[aKey] = value; }
		}

		public override string Value
		{
			get { return m_Made != null ? m_Made.Value : ""; }
			set { Join(new JSONData(value)).Value = value; }
		}

		public override int Count
		{
			get { return m_Made != null ? m_Made.Count : 0; }
		}

		public override void Add(JSONNode aItem)
		{
			Join(new JSONArray()).Add(aItem);
		}

		public override void Add(string aKey, JSONNode aItem)
		{
			Join(new JSONClass()).Add(aKey, aItem);
		}

		public override string ToString()
		{
			return m_Made != null ? m_Made.ToString() : "";
		}
	}
}
