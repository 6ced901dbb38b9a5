// Working replacement of the SimpleJSON library (old JSONClass/JSONData API), written from the
// calls the game scripts in src/ make: Parse (also lenient text with unquoted keys/values such as
// {x:0.05,z:0.15}), string/int indexers with the lazy creator, Value/AsInt/AsFloat/AsBool/AsArray/
// AsObject, Count, Add, Remove, ToString as JSON, string conversions, == null, and foreach.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    public class JSONNode
    {
        /// <summary>
        /// The library's base class gives null from these indexers; here they give a creator with
        /// no parent, which reads as "" and is == null, and anything written to it is attached to
        /// nothing.
        /// </summary>
        public virtual JSONNode this[int aIndex] { get { return new JSONLazyCreator(null, null); } set { } }
        public virtual JSONNode this[string aKey] { get { return new JSONLazyCreator(null, null); } set { } }
        public virtual string Value { get { return ""; } set { } }
        public virtual int Count { get { return 0; } }

        public virtual void Add(string aKey, JSONNode aItem) { }
        public virtual void Add(JSONNode aItem) { Add(null, aItem); }
        public virtual JSONNode Remove(string aKey) { return null; }

        public virtual int AsInt
        {
            get { int v; return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0; }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }
        public virtual float AsFloat
        {
            // This parses with the invariant culture, so "0.05" reads the same under any locale;
            // the library calls TryParse with the current culture.
            get { float v; return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f; }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }
        public virtual JSONArray AsArray { get { return this as JSONArray; } }
        public virtual JSONClass AsObject { get { return this as JSONClass; } }

        public override string ToString() { return "\"" + Escape(Value) + "\""; }

        public static implicit operator JSONNode(string s) { return new JSONData(s); }
        public static implicit operator string(JSONNode d) { return (d == null) ? null : d.Value; }

        // A missing key (lazy creator) and a real null both count as null.
        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b)) return true;
            // A creator counts as null only until something is written through it; the library's
            // lazy creator always compares equal to null. Two distinct missing creators are equal
            // here but not in the library.
            bool aNull = ReferenceEquals(a, null) || a.IsMissing;
            bool bNull = ReferenceEquals(b, null) || (b is JSONNode && ((JSONNode)b).IsMissing);
            return aNull && bNull;
        }
        public static bool operator !=(JSONNode a, object b) { return !(a == b); }
        public override bool Equals(object obj) { return this == obj; }
        public override int GetHashCode() { return base.GetHashCode(); }

        internal virtual bool IsMissing { get { return false; } }

        internal static string Escape(string s)
        {
            if (s == null) return "";
            var sb = new StringBuilder();
            foreach (char c in s)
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
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }

        public static JSONNode Parse(string aJSON)
        {
            if (aJSON == null) return null;
            int i = 0;
            SkipSpace(aJSON, ref i);
            if (i >= aJSON.Length) return null;
            return ParseValue(aJSON, ref i, false);
        }

        static void SkipSpace(string s, ref int i)
        {
            while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
        }

        static JSONNode ParseValue(string s, ref int i, bool inArray)
        {
            SkipSpace(s, ref i);
            if (i >= s.Length) return new JSONData("");
            char c = s[i];
            if (c == '{')
            {
                var obj = new JSONClass();
                i++;
                while (true)
                {
                    SkipSpace(s, ref i);
                    if (i >= s.Length) break;
                    if (s[i] == '}') { i++; break; }
                    if (s[i] == ',') { i++; continue; }
                    string key = (s[i] == '"' || s[i] == '\'') ? ReadQuoted(s, ref i) : ReadToken(s, ref i, ":,}").Trim();
                    SkipSpace(s, ref i);
                    JSONNode val;
                    if (i < s.Length && s[i] == ':') { i++; val = ParseValue(s, ref i, false); }
                    else val = new JSONData("");
                    obj.Add(key, val);
                }
                return obj;
            }
            if (c == '[')
            {
                var arr = new JSONArray();
                i++;
                while (true)
                {
                    SkipSpace(s, ref i);
                    if (i >= s.Length) break;
                    if (s[i] == ']') { i++; break; }
                    if (s[i] == ',') { i++; continue; }
                    arr.Add(ParseValue(s, ref i, true));
                }
                return arr;
            }
            if (c == '"' || c == '\'') return new JSONData(ReadQuoted(s, ref i));
            return new JSONData(ReadToken(s, ref i, inArray ? ",]" : ",}]").Trim());
        }

        static string ReadToken(string s, ref int i, string stops)
        {
            int start = i;
            while (i < s.Length && stops.IndexOf(s[i]) < 0) i++;
            return s.Substring(start, i - start);
        }

        static string ReadQuoted(string s, ref int i)
        {
            char quote = s[i++];
            var sb = new StringBuilder();
            while (i < s.Length && s[i] != quote)
            {
                char c = s[i++];
                if (c != '\\' || i >= s.Length) { sb.Append(c); continue; }
                char e = s[i++];
                switch (e)
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u':
                        int code;
                        if (i + 4 <= s.Length && int.TryParse(s.Substring(i, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
                        { sb.Append((char)code); i += 4; }
                        else sb.Append('u');
                        break;
                    default: sb.Append(e); break;
                }
            }
            if (i < s.Length) i++; // closing quote
            return sb.ToString();
        }
    }

    public class JSONArray : JSONNode, IEnumerable<JSONNode>
    {
        private readonly List<JSONNode> m_List = new List<JSONNode>();

        public override JSONNode this[int aIndex]
        {
            get { return (aIndex < 0 || aIndex >= m_List.Count) ? new JSONLazyCreator(this, null) : m_List[aIndex]; }
            set { if (aIndex < 0 || aIndex >= m_List.Count) m_List.Add(value); else m_List[aIndex] = value; }
        }
        // Keys mean nothing on an array: reading gives a creator that appends, writing appends.
        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this, null); }
            set { m_List.Add(value); }
        }
        public override int Count { get { return m_List.Count; } }
        public override void Add(string aKey, JSONNode aItem) { m_List.Add(aItem); }

        public override string ToString()
        {
            var sb = new StringBuilder("[");
            for (int i = 0; i < m_List.Count; i++)
            {
                if (i > 0) sb.Append(',');
                sb.Append(ReferenceEquals(m_List[i], null) ? "null" : m_List[i].ToString());
            }
            return sb.Append(']').ToString();
        }

        /// <summary>
        /// This enumerates a copy of the list, so items may be added during a foreach; the library
        /// walks the live list, where that throws.
        /// </summary>
        public IEnumerator<JSONNode> GetEnumerator() { return new List<JSONNode>(m_List).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class JSONClass : JSONNode, IEnumerable<KeyValuePair<string, JSONNode>>
    {
        private readonly List<string> m_Keys = new List<string>();
        private readonly Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

        public override JSONNode this[string aKey]
        {
            get { JSONNode n; return (aKey != null && m_Dict.TryGetValue(aKey, out n)) ? n : new JSONLazyCreator(this, aKey); }
            set { Add(aKey, value); }
        }
        public override JSONNode this[int aIndex]
        {
            get { return (aIndex < 0 || aIndex >= m_Keys.Count) ? null : m_Dict[m_Keys[aIndex]]; }
            set { if (aIndex >= 0 && aIndex < m_Keys.Count) m_Dict[m_Keys[aIndex]] = value; }
        }
        public override int Count { get { return m_Keys.Count; } }

        // An existing key is overwritten in place; a null key gets a fresh unique one.
        public override void Add(string aKey, JSONNode aItem)
        {
            // Only a null key gets a generated one here; the library does the same for an empty
            // key, which this stub stores as "" instead.
            if (aKey == null) aKey = Guid.NewGuid().ToString();
            if (!m_Dict.ContainsKey(aKey)) m_Keys.Add(aKey);
            m_Dict[aKey] = aItem;
        }
        public override JSONNode Remove(string aKey)
        {
            JSONNode n;
            if (aKey == null || !m_Dict.TryGetValue(aKey, out n)) return null;
            m_Dict.Remove(aKey);
            m_Keys.Remove(aKey);
            return n;
        }

        public override string ToString()
        {
            var sb = new StringBuilder("{");
            for (int i = 0; i < m_Keys.Count; i++)
            {
                if (i > 0) sb.Append(',');
                JSONNode n = m_Dict[m_Keys[i]];
                sb.Append('"').Append(Escape(m_Keys[i])).Append("\":").Append(ReferenceEquals(n, null) ? "null" : n.ToString());
            }
            return sb.Append('}').ToString();
        }

        // Enumerates a snapshot, so the callers may write to the object while looping.
        public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
        {
            var items = new List<KeyValuePair<string, JSONNode>>(m_Keys.Count);
            foreach (string k in m_Keys) items.Add(new KeyValuePair<string, JSONNode>(k, m_Dict[k]));
            return items.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class JSONData : JSONNode
    {
        private string m_Data;
        public JSONData(string aData) { m_Data = aData; }
        public JSONData(int aData) { AsInt = aData; }
        public override string Value { get { return m_Data; } set { m_Data = value; } }
    }

    // Stands for a key (or array slot) that is not there yet: it is == null, reads as "" / 0, and
    // writing to it (Value, AsInt, AsFloat, AsBool, a sub-key or index) adds it to its parent.
    internal class JSONLazyCreator : JSONNode
    {
        private JSONNode m_Parent;
        private readonly string m_Key;
        private JSONNode m_Made;

        public JSONLazyCreator(JSONNode aParent, string aKey) { m_Parent = aParent; m_Key = aKey; }

        private T Set<T>(T aVal) where T : JSONNode
        {
            if ((object)m_Parent != null)
            {
                if (m_Key == null) m_Parent.Add(aVal); else m_Parent.Add(m_Key, aVal);
            }
            m_Parent = null;
            m_Made = aVal;
            return aVal;
        }

        internal override bool IsMissing { get { return (object)m_Made == null; } }

        public override JSONNode this[int aIndex]
        {
            get { return (object)m_Made != null ? m_Made[aIndex] : new JSONLazyCreator(this, null); }
            set { if ((object)m_Made != null) m_Made[aIndex] = value; else Set(new JSONArray()).Add(value); }
        }
        public override JSONNode this[string aKey]
        {
            get { return (object)m_Made != null ? m_Made[aKey] : new JSONLazyCreator(this, aKey); }
            set { if ((object)m_Made != null) m_Made[aKey] = value; else Set(new JSONClass()).Add(aKey, value); }
        }
        public override void Add(string aKey, JSONNode aItem)
        {
            if ((object)m_Made != null) m_Made.Add(aKey, aItem);
            else if (aKey == null) Set(new JSONArray()).Add(aItem);
            else Set(new JSONClass()).Add(aKey, aItem);
        }
        public override string Value
        {
            get { return (object)m_Made != null ? m_Made.Value : ""; }
            set { if ((object)m_Made != null) m_Made.Value = value; else Set(new JSONData(value)); }
        }
        public override int Count { get { return (object)m_Made != null ? m_Made.Count : 0; } }
        public override JSONNode Remove(string aKey) { return (object)m_Made != null ? m_Made.Remove(aKey) : null; }
        public override JSONArray AsArray { get { return (object)m_Made != null ? m_Made.AsArray : Set(new JSONArray()); } }
        public override JSONClass AsObject { get { return (object)m_Made != null ? m_Made.AsObject : Set(new JSONClass()); } }
        public override string ToString() { return (object)m_Made != null ? m_Made.ToString() : ""; }
    }

    public static class JSON
    {
        public static JSONNode Parse(string aJSON) { return JSONNode.Parse(aJSON); }
    }
}
