// Stand-in for the SimpleJSON plugin: a JSON parser and node tree (objects, arrays, leaves, lazy missing keys).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SimpleJSON
{
	public abstract class JSONNode
	{
		/// <summary>
		/// Unlike SimpleJSON, whose base indexers give null and ignore assignment, any node here, a
		/// leaf included, gives an empty JSONLazyCreator, and assigning through either indexer
		/// calls Add.
		/// </summary>
		public virtual JSONNode this[string key] { get { return new JSONLazyCreator(this, key); } set { Add(key, value); } }
		public virtual JSONNode this[int index] { get { return new JSONLazyCreator(this, null); } set { Add(null, value); } }
		public virtual string Value { get { return ""; } set { } }
		public virtual int Count { get { return 0; } }
		public virtual IEnumerable<string> Keys { get { return Enumerable.Empty<string>(); } }
		public virtual void Add(string key, JSONNode item) { }
		public abstract void Write(StringBuilder sb);
		public override string ToString() { var sb = new StringBuilder(); Write(sb); return sb.ToString(); }

		// As SimpleJSON: a missing key equals null, and converts to a null string (its Value is "").
		public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }
		public static implicit operator JSONNode(string s) { return new JSONData(s); }
		public static bool operator ==(JSONNode a, object b) { return (b == null && a is JSONLazyCreator) || ReferenceEquals(a, b); }
		public static bool operator !=(JSONNode a, object b) { return !(a == b); }
		public override bool Equals(object o) { return this == o; }
		public override int GetHashCode() { return base.GetHashCode(); }

		internal static void Quote(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s) {
				switch (c) {
				case '"': sb.Append("\\\""); break;
				case '\\': sb.Append("\\\\"); break;
				case '\n': sb.Append("\\n"); break;
				case '\r': sb.Append("\\r"); break;
				case '\t': sb.Append("\\t"); break;
				default:
					if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4")); else sb.Append(c);
					break;
				}
			}
			sb.Append('"');
		}
	}

	public class JSONClass : JSONNode
	{
		readonly Dictionary<string, JSONNode> dict = new Dictionary<string, JSONNode>();
		public override JSONNode this[string key] {
			get { JSONNode n; return dict.TryGetValue(key, out n) ? n : new JSONLazyCreator(this, key); }
			set { dict[key] = value; }
		}
		public override JSONNode this[int index] {
			// An index outside the object gives a JSONLazyCreator here, where SimpleJSON returns
			// null; both compare equal to null.
			get { return index >= 0 && index < dict.Count ? dict.ElementAt(index).Value : new JSONLazyCreator(this, null); }
			set { if (index >= 0 && index < dict.Count) dict[dict.ElementAt(index).Key] = value; }
		}
		public override int Count { get { return dict.Count; } }
		public override IEnumerable<string> Keys { get { return dict.Keys; } }
		public override void Add(string key, JSONNode item) { dict[key ?? Guid.NewGuid().ToString()] = item; }
		public override void Write(StringBuilder sb)
		{
			sb.Append('{');
			int i = 0;
			foreach (var kv in dict) {
				if (i++ > 0) sb.Append(',');
				Quote(sb, kv.Key);
				sb.Append(':');
				kv.Value.Write(sb);
			}
			sb.Append('}');
		}
	}

	public class JSONArray : JSONNode
	{
		readonly List<JSONNode> list = new List<JSONNode>();
		public override JSONNode this[int index] {
			get { return index >= 0 && index < list.Count ? list[index] : new JSONLazyCreator(this, null); }
			set { if (index >= 0 && index < list.Count) list[index] = value; else list.Add(value); }
		}
		public override int Count { get { return list.Count; } }
		public override void Add(string key, JSONNode item) { list.Add(item); }
		public override void Write(StringBuilder sb)
		{
			sb.Append('[');
			for (int i = 0; i < list.Count; i++) {
				if (i > 0) sb.Append(',');
				list[i].Write(sb);
			}
			sb.Append(']');
		}
	}

	/// <summary>A leaf: a string, or the raw text of a number, true, false or null (written unquoted).</summary>
	public class JSONData : JSONNode
	{
		string data;
		readonly bool quoted;
		public JSONData(string value, bool isString = true) { data = value; quoted = isString; }
		public override string Value { get { return data; } set { data = value; } }
		/// <summary>
		/// SimpleJSON writes every leaf quoted; here numbers, true, false and null read by the
		/// parser are written bare.
		/// </summary>
		public override void Write(StringBuilder sb) { if (quoted) Quote(sb, data); else sb.Append(data); }
	}

	/// <summary>What a missing key or index gives: empty, and assigning through it adds it to its parent.</summary>
	public class JSONLazyCreator : JSONNode
	{
		readonly JSONNode parent;
		readonly string key;
		public JSONLazyCreator(JSONNode parent, string key) { this.parent = parent; this.key = key; }
		public override void Add(string k, JSONNode item)
		{
			JSONNode made = k == null ? (JSONNode)new JSONArray() : new JSONClass();
			made.Add(k, item);
			parent.Add(key, made);
		}
		public override void Write(StringBuilder sb) { }
	}

	public static class JSON
	{
		/// <summary>
		/// Malformed text, such as a bad token, a missing comma or colon, or characters after the
		/// value, throws FormatException here, where SimpleJSON's parser takes much of it without
		/// error.
		/// </summary>
		public static JSONNode Parse(string text)
		{
			int i = 0;
			JSONNode n = Read(text, ref i);
			Skip(text, ref i);
			if (i < text.Length) throw Fail(text, i);
			return n;
		}

		static JSONNode Read(string s, ref int i)
		{
			Skip(s, ref i);
			if (i >= s.Length) throw Fail(s, i);
			char c = s[i];
			if (c == '{' || c == '[') {
				JSONNode node = c == '{' ? (JSONNode)new JSONClass() : new JSONArray();
				char close = c == '{' ? '}' : ']';
				i++;
				Skip(s, ref i);
				if (i < s.Length && s[i] == close) { i++; return node; }
				while (true) {
					string key = null;
					if (c == '{') {
						Skip(s, ref i);
						key = ReadString(s, ref i);
						Skip(s, ref i);
						if (i >= s.Length || s[i++] != ':') throw Fail(s, i);
					}
					node.Add(key, Read(s, ref i));
					Skip(s, ref i);
					if (i >= s.Length) throw Fail(s, i);
					char next = s[i++];
					if (next == close) return node;
					if (next != ',') throw Fail(s, i - 1);
				}
			}
			if (c == '"') return new JSONData(ReadString(s, ref i));
			int start = i;
			while (i < s.Length && ",:]} \t\r\n".IndexOf(s[i]) < 0) i++;
			string raw = s.Substring(start, i - start);
			double d;
			if (raw != "true" && raw != "false" && raw != "null" && !double.TryParse(raw, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
				throw Fail(s, start);
			return new JSONData(raw, false);
		}

		static string ReadString(string s, ref int i)
		{
			if (i >= s.Length || s[i] != '"') throw Fail(s, i);
			var sb = new StringBuilder();
			for (i++; i < s.Length; i++) {
				char c = s[i];
				if (c == '"') { i++; return sb.ToString(); }
				if (c != '\\') { sb.Append(c); continue; }
				if (++i >= s.Length) break;
				switch (s[i]) {
				case 'n': sb.Append('\n'); break;
				case 'r': sb.Append('\r'); break;
				case 't': sb.Append('\t'); break;
				case 'b': sb.Append('\b'); break;
				case 'f': sb.Append('\f'); break;
				case 'u': sb.Append((char)int.Parse(s.Substring(i + 1, 4), NumberStyles.HexNumber)); i += 4; break;
				default: sb.Append(s[i]); break;
				}
			}
			throw Fail(s, i);
		}

		static void Skip(string s, ref int i) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }
		static Exception Fail(string s, int i) { return new FormatException("JSON Parse: bad JSON at " + i + " of " + s.Length); }
	}
}
