// Base of the SimpleJSON tree: members JSONArray and JSONClass override, Escape and Parse.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace SimpleJSON
{
	/// <summary>
	/// The node tree behind Parse: this base gives empty defaults, which the leaf and container
	/// nodes override.
	/// </summary>
	public abstract class JSONNode
	{
		/// <summary>
		/// On the base, indexers give null, Value gives "", Count gives 0 and setters do nothing,
		/// so a JSONData answers reads this way.
		/// </summary>
		public virtual JSONNode this[int aIndex] { get { return null; } set { } }
		public virtual JSONNode this[string aKey] { get { return null; } set { } }
		public virtual string Value { get { return ""; } set { } }
		public virtual int Count { get { return 0; } }
		public virtual void Add(string aKey, JSONNode aItem) { }
		/// <summary>
		/// Adding without a key forwards with an empty key.
		/// </summary>
		public virtual void Add(JSONNode aItem) { Add("", aItem); }
		public virtual JSONNode Remove(string aKey) { return null; }
		public virtual JSONNode Remove(int aIndex) { return null; }
		public virtual JSONNode Remove(JSONNode aNode) { return aNode; }
		public virtual IEnumerable<JSONNode> Children { get { yield break; } }
		public virtual string ToString(string aPrefix) { return ToString(); }
		public virtual string ToJSON(int prefix) { return ToString(); }
		public virtual void Serialize(BinaryWriter aWriter) { }

		public int AsInt
		{
			// Parsed with the invariant culture, and 0 when parsing fails: "42" gives 42, while
			// "4.2" and "abc" give 0.
			get { int v; return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0; }
		}

		public float AsFloat
		{
			get { float v; return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f; }
		}

		public bool AsBool
		{
			// "true" or "False" parse directly; anything else falls back to AsInt, so "1" is true
			// and "yes" is false.
			get { bool v; return bool.TryParse(Value, out v) ? v : AsInt != 0; }
		}

		// An unset JSONLazyCreator stands for an absent node, so it equals null.
		internal virtual bool IsAbsent { get { return false; } }

		public static implicit operator JSONNode(string s)
		{
			return new JSONData(s);
		}

		public static implicit operator string(JSONNode d)
		{
			// A null reference gives null; an unset JSONLazyCreator gives "" through Value, though
			// it compares equal to null.
			return (object)d == null ? null : d.Value;
		}

		/// <summary>
		/// Present nodes are equal only by reference, so two JSONData holding the same text are
		/// unequal; node["missing"] == null is true because both sides count as absent.
		/// </summary>
		public static bool operator ==(JSONNode a, object b)
		{
			if (ReferenceEquals(a, b))
				return true;
			JSONNode nb = b as JSONNode;
			bool absentA = (object)a == null || a.IsAbsent;
			bool absentB = b == null || (nb != null && nb.IsAbsent);
			return absentA && absentB;
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return this == obj;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static string Escape(string aText)
		{
			StringBuilder sb = new StringBuilder();
			foreach (char c in aText)
			{
				switch (c)
				{
					case '\\': sb.Append("\\\\"); break;
					case '"': sb.Append("\\\""); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					default:
						if (c < ' ')
							sb.Append("\\u").Append(((int)c).ToString("x4"));
						else
							sb.Append(c);
						break;
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// The whole text must be one value: for "1 2" the token "1" is read, then the 2 at index 2
		/// raises a FormatException.
		/// </summary>
		public static JSONNode Parse(string aJSON)
		{
			int i = 0;
			JSONNode node = ParseNode(aJSON, ref i);
			SkipSpace(aJSON, ref i);
			if (i < aJSON.Length)
				throw Error(aJSON, i);
			return node;
		}

		private static JSONNode ParseNode(string s, ref int i)
		{
			SkipSpace(s, ref i);
			if (i >= s.Length)
				throw Error(s, i);
			if (s[i] == '{')
			{
				JSONClass obj = new JSONClass();
				if (Close(s, ref i, '}'))
					return obj;
				do
				{
					SkipSpace(s, ref i);
					// Keys go through ReadText too, so an unquoted key is accepted.
					string key = ReadText(s, ref i);
					SkipSpace(s, ref i);
					if (i >= s.Length || s[i] != ':')
						throw Error(s, i);
					i++;
					obj[key] = ParseNode(s, ref i);
				}
				while (Next(s, ref i, '}'));
				return obj;
			}
			if (s[i] == '[')
			{
				JSONArray arr = new JSONArray();
				if (Close(s, ref i, ']'))
					return arr;
				do
					arr.Add(ParseNode(s, ref i));
				while (Next(s, ref i, ']'));
				return arr;
			}
			// Strings and bare tokens both become JSONData text, so true and "true" parse alike,
			// and null gives the text "null" rather than an absent node.
			return new JSONData(ReadText(s, ref i));
		}

		// Steps past an opening bracket; true (and past the closing one) when the container is empty.
		private static bool Close(string s, ref int i, char close)
		{
			i++;
			SkipSpace(s, ref i);
			if (i < s.Length && s[i] == close)
			{
				i++;
				return true;
			}
			return false;
		}

		// After an item: true on ',', false past the closing bracket, otherwise an error.
		private static bool Next(string s, ref int i, char close)
		{
			SkipSpace(s, ref i);
			if (i < s.Length && (s[i] == ',' || s[i] == close))
				return s[i++] == ',';
			throw Error(s, i);
		}

		// A quoted string with its escapes, or a bare token (number, true, false, null) as written.
		private static string ReadText(string s, ref int i)
		{
			StringBuilder sb = new StringBuilder();
			if (i < s.Length && s[i] != '"')
			{
				// A bare token stops at whitespace, a quote or any of , : [ ] { }; an empty one,
				// as at a stray comma, is an error.
				while (i < s.Length && !char.IsWhiteSpace(s[i]) && ",:[]{}\"".IndexOf(s[i]) < 0)
					sb.Append(s[i++]);
				if (sb.Length == 0)
					throw Error(s, i);
				return sb.ToString();
			}
			for (i++; i < s.Length && s[i] != '"'; i++)
			{
				if (s[i] != '\\')
				{
					sb.Append(s[i]);
					continue;
				}
				// A backslash at the very end leaves the loop and reaches the error after it.
				if (++i >= s.Length)
					break;
				switch (s[i])
				{
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'u':
						// The four hex digits must fit inside the text; int.Parse throws on ones
						// that are not hex.
						if (i + 4 >= s.Length)
							throw Error(s, i);
						sb.Append((char)int.Parse(s.Substring(i + 1, 4), NumberStyles.HexNumber));
						i += 4;
						break;
					// Any other escaped character stands for itself, as with \" \\ and \/.
					default: sb.Append(s[i]); break;
				}
			}
			if (i >= s.Length)
				throw Error(s, i);
			i++;
			return sb.ToString();
		}

		private static void SkipSpace(string s, ref int i)
		{
			while (i < s.Length && char.IsWhiteSpace(s[i]))
				i++;
		}

		private static FormatException Error(string s, int i)
		{
			// The message names the unexpected character and its index, or the end of the text.
			return new FormatException(i < s.Length ? "JSON: unexpected '" + s[i] + "' at " + i : "JSON: unexpected end");
		}
	}
}
