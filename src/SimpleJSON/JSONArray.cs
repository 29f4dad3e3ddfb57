/*
 * Holds a JSON array as an ordered list of child nodes and implements the node operations on it:
 * indexing, adding, removing, enumeration, two text forms, JSON output and binary serialization.
 * Reads out of range return a new lazy placeholder bound to this array instead of throwing. String
 * keys are ignored, so keyed writes append.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections;

namespace SimpleJSON
{
    public class JSONArray : JSONNode, IEnumerable
    {
        private List<JSONNode> m_List = new List<JSONNode>();

        public override JSONNode this[int aIndex]
        {
            get
            {
                if (aIndex < 0 || aIndex >= m_List.Count)
                    return new JSONLazyCreator(this);
                return m_List[aIndex];
            }
            set
            {
                // Any out-of-range index appends. Setting index 5 on a two-item array stores the
                // value at index 2, and -1 also appends.
                if (aIndex < 0 || aIndex >= m_List.Count)
                    m_List.Add(value);
                else
                    m_List[aIndex] = value;
            }
        }

        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this); }
            set { m_List.Add(value); }
        }

        public override int Count
        {
            get { return m_List.Count; }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            m_List.Add(aItem);
        }
        
        public override JSONNode Remove(int aIndex)
        {
            if (aIndex < 0 || aIndex >= m_List.Count)
                return null;
            JSONNode tmp = m_List[aIndex];
            m_List.RemoveAt(aIndex);
            return tmp;
        }

        public override JSONNode Remove(JSONNode aNode)
        {
            // List.Remove drops only the first match. The argument is returned whether or not it
            // was present.
            m_List.Remove(aNode);
            return aNode;
        }

        public override IEnumerable<JSONNode> Children
        {
            get
            {
                // This and GetEnumerator walk the live list lazily, so changing the array inside a
                // foreach makes the List enumerator throw.
                foreach (JSONNode N in m_List)
                    yield return N;
            }
        }

        public IEnumerator GetEnumerator()
        {
            foreach (JSONNode N in m_List)
                yield return N;
        }

        public override string ToString()
        {
            string tmp = "[ ";
            foreach (JSONNode N in m_List)
            {
                // The length check adds a separator only after the first item, so items 1 and 2
                // give [ 1, 2 ].
                if (tmp.Length > 2)
                    tmp += ", ";
                tmp += N.ToString();
            }
            return tmp + " ]";
        }

        public override string ToString(string aPrefix)
        {
            string tmp = "[ ";
            foreach (JSONNode N in m_List)
            {
                if (tmp.Length > 3)
                    tmp += ", ";
                // Each item gets its own line, indented three spaces past aPrefix, and the longer
                // prefix is passed on to nested children.
                tmp += "\n" + aPrefix + "   ";
                tmp += N.ToString(aPrefix + "   ");

            }
            return tmp + "\n" + aPrefix + "]";
        }

        public override string ToJSON(int prefix)
        {
            // Two spaces per level below prefix: prefix 0 gives two spaces, and the children
            // render at prefix + 1.
            string indent = new string(' ', (prefix + 1) * 2);
            string tmp = "[ ";
            foreach (JSONNode N in m_List)
            {
                if (tmp.Length > 3)
                    tmp += ", ";
                tmp += "\n" + indent;
                tmp += N.ToJSON(prefix + 1);
            }
            return tmp + "\n" + indent + "]";
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONBinaryTag.Array);
            // The layout is the Array tag byte, then the count as a 4-byte int, then each child's
            // own serialized form in order.
            aWriter.Write(m_List.Count);
            for (int i = 0; i < m_List.Count; i++)
            {
                m_List[i].Serialize(aWriter);
            }
        }
    }
    // End of JSONArray
}
