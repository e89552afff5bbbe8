// Stand-in for SimpleJSON, the small JSON reader the lobby (MainControl) parses its config and
// game lists with. Only what MainControl uses: JSON.Parse, the string indexer, JSONClass and
// JSONArray, foreach over an array and the (string) cast. The parsing is done by System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        // Null for empty or bad text.
        public static JSONNode Parse(string aJSON)
        {
            if (string.IsNullOrEmpty(aJSON))
                return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(aJSON))
                {
                    return JSONNode.From(doc.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }

    // A leaf (string, number, true, false, null) keeps its text; objects and arrays are the subclasses.
    public class JSONNode
    {
        private string m_Value;

        public virtual JSONNode this[string aKey]
        {
            get { return null; }
        }

        // A string gives its value, a number or true/false its text, null gives null; a missing key
        // (a null node) also casts to null.
        public static explicit operator string(JSONNode d)
        {
            return d == null ? null : d.m_Value;
        }

        internal static JSONNode From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JSONClass obj = new JSONClass();
                    foreach (JsonProperty p in e.EnumerateObject())
                        obj.m_Dict[p.Name] = From(p.Value);
                    return obj;
                case JsonValueKind.Array:
                    JSONArray arr = new JSONArray();
                    foreach (JsonElement item in e.EnumerateArray())
                        arr.m_List.Add(From(item));
                    return arr;
                case JsonValueKind.String:
                    return new JSONNode { m_Value = e.GetString() };
                case JsonValueKind.Null:
                    return new JSONNode();
                default:
                    return new JSONNode { m_Value = e.GetRawText() };
            }
        }
    }

    public class JSONClass : JSONNode
    {
        internal Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

        // Null for a missing key.
        public override JSONNode this[string aKey]
        {
            get
            {
                JSONNode node;
                m_Dict.TryGetValue(aKey, out node);
                return node;
            }
        }
    }

    public class JSONArray : JSONNode
    {
        internal List<JSONNode> m_List = new List<JSONNode>();

        // Items come out as JSONNode, so `foreach (JSONClass item in list)` casts each one.
        public IEnumerator<JSONNode> GetEnumerator()
        {
            return m_List.GetEnumerator();
        }
    }
}
