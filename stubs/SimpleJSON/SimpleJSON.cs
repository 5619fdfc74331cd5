// Stand-in for the SimpleJSON library (old JSONClass/JSONData API): JSON text parsed into nodes and written back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string text) { return JSONNode.Parse(text); }
    }

    // A missing key reads as a node that equals null, whose Value is "" and whose string form is null.
    public abstract class JSONNode
    {
        public virtual JSONNode this[string key] { get { return new JSONNull(); } set { } }
        public virtual string Value { get { return ""; } }

        public int AsInt { get { int v; return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0; } }
        public float AsFloat { get { float v; return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0; } }
        public JSONClass AsObject { get { return this as JSONClass; } }

        public static bool operator ==(JSONNode a, object b)
        {
            bool an = (object)a == null || a is JSONNull, bn = b == null || b is JSONNull;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(JSONNode a, object b) { return !(a == b); }
        public override bool Equals(object o) { return this == o; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static implicit operator string(JSONNode n) { return n == null ? null : n.Value; }

        // Returns null for null, empty or malformed text.
        public static JSONNode Parse(string text)
        {
            if (text == null) return null;
            // Any exception while reading becomes null here, while the SimpleJSON library throws
            // for some malformed text, such as unbalanced brackets or quotes.
            try
            {
                int i = 0;
                JSONNode n = Read(text, ref i);
                Skip(text, ref i);
                return i == text.Length ? n : null;
            }
            catch (Exception) { return null; }
        }

        static void Skip(string s, ref int i) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }

        static JSONNode Read(string s, ref int i)
        {
            Skip(s, ref i);
            char c = s[i];
            if (c == '{' || c == '[')
            {
                JSONClass o = c == '{' ? new JSONClass() : null;
                JSONArray a = o == null ? new JSONArray() : null;
                char close = c == '{' ? '}' : ']';
                i++;
                Skip(s, ref i);
                if (s[i] == close) { i++; return o ?? (JSONNode)a; }
                while (true)
                {
                    if (o != null)
                    {
                        Skip(s, ref i);
                        string key = ReadString(s, ref i);
                        Skip(s, ref i);
                        if (s[i++] != ':') throw new FormatException();
                        o[key] = Read(s, ref i);
                    }
                    else a.items.Add(Read(s, ref i));
                    Skip(s, ref i);
                    char d = s[i++];
                    if (d == close) return o ?? (JSONNode)a;
                    if (d != ',') throw new FormatException();
                }
            }
            if (c == '"') return new JSONData(ReadString(s, ref i));
            int start = i;
            while (i < s.Length && "+-.0123456789eEtrufalsn".IndexOf(s[i]) >= 0) i++;
            string w = s.Substring(start, i - start);
            double num;
            if (w == "null") return new JSONNull();
            if (w == "true" || w == "false" || double.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out num)) return new JSONData(w, true);
            throw new FormatException();
        }

        static string ReadString(string s, ref int i)
        {
            if (s[i++] != '"') throw new FormatException();
            StringBuilder sb = new StringBuilder();
            for (char c; (c = s[i++]) != '"';)
            {
                if (c != '\\') { sb.Append(c); continue; }
                c = s[i++];
                int k = "bfnrt".IndexOf(c);
                if (k >= 0) sb.Append("\b\f\n\r\t"[k]);
                else if (c == 'u') { sb.Append((char)Convert.ToInt32(s.Substring(i, 4), 16)); i += 4; }
                else sb.Append(c);
            }
            return sb.ToString();
        }

        internal static string Quote(string v)
        {
            StringBuilder sb = new StringBuilder("\"");
            foreach (char c in v)
            {
                int k = "\"\\\b\f\n\r\t".IndexOf(c);
                if (k >= 0) sb.Append('\\').Append("\"\\bfnrt"[k]);
                else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                else sb.Append(c);
            }
            return sb.Append('"').ToString();
        }
    }

    public class JSONClass : JSONNode
    {
        readonly List<KeyValuePair<string, JSONNode>> items = new List<KeyValuePair<string, JSONNode>>();

        public override JSONNode this[string key]
        {
            // A missing key gives a JSONNull that is not tied to this object, so assigning into it
            // adds nothing here, while the library's lazily created node adds the key on
            // assignment.
            get { int i = items.FindIndex(kv => kv.Key == key); return i < 0 ? new JSONNull() : items[i].Value; }
            set
            {
                int i = items.FindIndex(kv => kv.Key == key);
                KeyValuePair<string, JSONNode> kv2 = new KeyValuePair<string, JSONNode>(key, value);
                if (i < 0) items.Add(kv2); else items[i] = kv2;
            }
        }

        public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator() { return items.GetEnumerator(); }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("{");
            foreach (KeyValuePair<string, JSONNode> kv in items)
                sb.Append(sb.Length > 1 ? "," : "").Append(Quote(kv.Key)).Append(':').Append(((object)kv.Value ?? "null").ToString());
            return sb.Append('}').ToString();
        }
    }

    public class JSONData : JSONNode
    {
        readonly string value;
        readonly bool literal;

        public JSONData(string value) { this.value = value ?? ""; }
        internal JSONData(string value, bool literal) { this.value = value; this.literal = literal; }

        public override string Value { get { return value; } }
        /// <summary>
        /// Numbers, true and false read from text are written back unquoted here, while the
        /// library's JSONData writes every value as a quoted string.
        /// </summary>
        public override string ToString() { return literal ? value : Quote(value); }
    }

    /// <summary>
    /// This class is internal here and has no index or count, so a parsed array can only be written
    /// back out, while the library's JSONArray is public with an int indexer and Count.
    /// </summary>
    internal class JSONArray : JSONNode
    {
        internal readonly List<JSONNode> items = new List<JSONNode>();

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("[");
            foreach (JSONNode n in items) sb.Append(sb.Length > 1 ? "," : "").Append(n.ToString());
            return sb.Append(']').ToString();
        }
    }

    // JSON null, and what a missing key reads as.
    internal class JSONNull : JSONNode
    {
        public override string ToString() { return "null"; }
    }
}
