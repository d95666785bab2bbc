// Stand-in for the SimpleJSON asset (namespace SimpleJSON; its enums JSONNodeType and JSONTextMode
// stay in src/SimpleJSON/SimpleJSON.cs): JSON.Parse and JSONNode, JSONArray, JSONObject, read over
// Newtonsoft.Json's JToken. A key or index that is not there gives an empty node: Value "", the
// numbers 0, Count 0, and it compares equal to null.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public static class JSON
    {
        /// <summary>Parses JSON text; malformed text throws (Newtonsoft's JsonReaderException).</summary>
        public static JSONNode Parse(string aJSON)
        {
            // Strings stay strings (no date parsing); text after the value is an error.
            using (var reader = new JsonTextReader(new System.IO.StringReader(aJSON)) { DateParseHandling = DateParseHandling.None })
            {
                var token = JToken.ReadFrom(reader);
                if (reader.Read())
                    throw new JsonReaderException("Unexpected content after the JSON value.");
                return JSONNode.Wrap(token);
            }
        }
    }

    public class JSONNode
    {
        /// <summary>The wrapped token; null for a key or index that is not there.</summary>
        internal readonly JToken token;

        internal JSONNode(JToken token) { this.token = token; }

        internal static JSONNode Wrap(JToken token)
        {
            if (token is JArray)
                return new JSONArray(token);
            if (token is JObject)
                return new JSONObject(token);
            return new JSONNode(token);
        }

        bool Missing { get { return token == null || token.Type == JTokenType.Null || token.Type == JTokenType.Undefined; } }

        /// <summary>The member of that key of an object; an empty node otherwise.</summary>
        public JSONNode this[string aKey]
        {
            get
            {
                var obj = token as JObject;
                return Wrap(obj == null || aKey == null ? null : obj[aKey]);
            }
        }

        /// <summary>The element at that index of an array (or the index-th member of an object);
        /// an empty node otherwise.</summary>
        public JSONNode this[int aIndex]
        {
            get
            {
                if (token is JArray arr)
                    return Wrap(aIndex >= 0 && aIndex < arr.Count ? arr[aIndex] : null);
                if (token is JObject obj)
                    return Wrap(aIndex >= 0 && aIndex < obj.Count ? obj.Properties().ElementAt(aIndex).Value : null);
                return Wrap(null);
            }
        }

        /// <summary>The number of elements of an array or members of an object, else 0.</summary>
        public int Count
        {
            get
            {
                if (token is JContainer c)
                    return c.Count;
                return 0;
            }
        }

        /// <summary>The elements of an array or the member values of an object.</summary>
        public IEnumerable<JSONNode> Children
        {
            get
            {
                if (token is JArray arr)
                    return arr.Select(Wrap).ToList();
                if (token is JObject obj)
                    return obj.Properties().Select(p => Wrap(p.Value)).ToList();
                return new JSONNode[0];
            }
        }

        /// <summary>A string or number or bool as text ("" for null, a missing node or a
        /// container).</summary>
        public string Value
        {
            get
            {
                if (Missing || token is JContainer)
                    return "";
                var v = (JValue)token;
                switch (token.Type)
                {
                    case JTokenType.Boolean: return (bool)v.Value ? "true" : "false";
                    case JTokenType.Float: return Convert.ToDouble(v.Value, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
                    default: return Convert.ToString(v.Value, CultureInfo.InvariantCulture);
                }
            }
        }

        double AsDouble
        {
            get
            {
                if (token != null && (token.Type == JTokenType.Integer || token.Type == JTokenType.Float))
                    return Convert.ToDouble(((JValue)token).Value, CultureInfo.InvariantCulture);
                if (token != null && token.Type == JTokenType.Boolean)
                    return (bool)((JValue)token).Value ? 1 : 0;
                double d;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
            }
        }

        public int AsInt { get { return (int)AsDouble; } }
        public float AsFloat { get { return (float)AsDouble; } }

        public bool AsBool
        {
            get
            {
                if (token != null && token.Type == JTokenType.Boolean)
                    return (bool)((JValue)token).Value;
                bool b;
                if (bool.TryParse(Value, out b))
                    return b;
                return !string.IsNullOrEmpty(Value) && AsDouble != 0;
            }
        }

        public JSONArray AsArray { get { return this as JSONArray; } }
        public JSONObject AsObject { get { return this as JSONObject; } }

        /// <summary>The node as compact JSON text ("" for a missing node).</summary>
        public override string ToString()
        {
            return token == null ? "" : token.ToString(Formatting.None);
        }

        /// <summary>A missing or null node equals null; other nodes are equal when they wrap the
        /// same token.</summary>
        public static bool operator ==(JSONNode a, object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.Missing;
            if (b == null)
                return aNull;
            if (b is JSONNode nb)
                return aNull ? nb.Missing : ReferenceEquals(a.token, nb.token);
            return false;
        }

        public static bool operator !=(JSONNode a, object b) { return !(a == b); }

        public override bool Equals(object obj) { return this == obj; }
        public override int GetHashCode() { return token == null ? 0 : token.GetHashCode(); }
    }

    public class JSONArray : JSONNode
    {
        internal JSONArray(JToken token) : base(token) { }
    }

    public class JSONObject : JSONNode
    {
        internal JSONObject(JToken token) : base(token) { }
    }
}
