// Small replacement of the SimpleJSON library, written from its callers: JSON text parsed into
// nodes read by key, index, Value and AsInt. A missing key or index gives an empty node that
// compares equal to null, so a loop can read past the end of an array.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	public class JSONNode
	{
		/// <summary>
		/// Indexers here only read, and on a plain value or an empty node they give another empty
		/// node. In SimpleJSON they can also be assigned, and the base versions give null, so
		/// indexing into a string or number there yields a real null.
		/// </summary>
		public virtual JSONNode this[string aKey] { get { return new JSONLazyCreator(); } }
		public virtual JSONNode this[int aIndex] { get { return new JSONLazyCreator(); } }
		public virtual string Value { get { return ""; } }
		/// <summary>The number, a decimal one cut to its whole part; 0 when it is not a number.</summary>
		public int AsInt
		{
			get
			{
				int i; float f;
				if (int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
				return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? (int)f : 0;
			}
		}

		public static bool operator ==(JSONNode a, object b)
		{
			bool aNull = ReferenceEquals(a, null) || a is JSONLazyCreator;
			bool bNull = ReferenceEquals(b, null) || b is JSONLazyCreator;
			return aNull && bNull || !aNull && !bNull && ReferenceEquals(a, b);
		}
		public static bool operator !=(JSONNode a, object b) { return !(a == b); }
		public override bool Equals(object obj) { return this == obj; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static JSONNode Parse(string aJSON)
		{
			int i = 0;
			JSONNode node = ParseValue(aJSON, ref i);
			SkipSpace(aJSON, ref i);
			if (i != aJSON.Length) throw new FormatException("JSON: unexpected text at " + i);
			return node;
		}

		static void SkipSpace(string s, ref int i)
		{
			while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
		}

		static JSONNode ParseValue(string s, ref int i)
		{
			SkipSpace(s, ref i);
			if (i >= s.Length) throw new FormatException("JSON: unexpected end");
			char c = s[i];
			if (c == '{')
			{
				JSONClass obj = new JSONClass();
				i++;
				SkipSpace(s, ref i);
				if (s[i] == '}') { i++; return obj; }
				while (true)
				{
					SkipSpace(s, ref i);
					string key = ParseString(s, ref i);
					SkipSpace(s, ref i);
					Expect(s, ref i, ':');
					obj.Add(key, ParseValue(s, ref i));
					SkipSpace(s, ref i);
					if (s[i] == ',') { i++; continue; }
					Expect(s, ref i, '}');
					return obj;
				}
			}
			if (c == '[')
			{
				JSONArray arr = new JSONArray();
				i++;
				SkipSpace(s, ref i);
				if (s[i] == ']') { i++; return arr; }
				while (true)
				{
					arr.Add(ParseValue(s, ref i));
					SkipSpace(s, ref i);
					if (s[i] == ',') { i++; continue; }
					Expect(s, ref i, ']');
					return arr;
				}
			}
			if (c == '"') return new JSONData(ParseString(s, ref i));
			int start = i;
			while (i < s.Length && ",}] \t\r\n".IndexOf(s[i]) < 0) i++;
			string word = s.Substring(start, i - start);
			if (word == "null") return new JSONLazyCreator();
			return new JSONData(word);
		}

		static void Expect(string s, ref int i, char c)
		{
			if (i >= s.Length || s[i] != c) throw new FormatException("JSON: expected '" + c + "' at " + i);
			i++;
		}

		static string ParseString(string s, ref int i)
		{
			Expect(s, ref i, '"');
			StringBuilder sb = new StringBuilder();
			while (s[i] != '"')
			{
				char c = s[i++];
				if (c != '\\') { sb.Append(c); continue; }
				char e = s[i++];
				switch (e)
				{
					case 'n': sb.Append('\n'); break;
					case 't': sb.Append('\t'); break;
					case 'r': sb.Append('\r'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'u': sb.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber)); i += 4; break;
					default: sb.Append(e); break;
				}
			}
			i++;
			return sb.ToString();
		}
	}

	public class JSONClass : JSONNode
	{
		readonly Dictionary<string, JSONNode> m_dict = new Dictionary<string, JSONNode>();
		public override JSONNode this[string aKey]
		{
			get { JSONNode n; return m_dict.TryGetValue(aKey, out n) ? n : new JSONLazyCreator(); }
		}
		public void Add(string aKey, JSONNode aItem) { m_dict[aKey] = aItem; }
	}

	public class JSONArray : JSONNode
	{
		readonly List<JSONNode> m_list = new List<JSONNode>();
		public override JSONNode this[int aIndex]
		{
			get { return aIndex >= 0 && aIndex < m_list.Count ? m_list[aIndex] : new JSONLazyCreator(); }
		}
		public void Add(JSONNode aItem) { m_list.Add(aItem); }
	}

	/// <summary>A string, number or boolean value.</summary>
	public class JSONData : JSONNode
	{
		readonly string m_data;
		public JSONData(string aData) { m_data = aData; }
		public override string Value { get { return m_data; } }
	}

	/// <summary>What a missing key or index reads as: empty, and equal to null.</summary>
	public class JSONLazyCreator : JSONNode { }
}
