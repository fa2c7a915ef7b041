/*
 * Stand-in for the JSON object library the app stores its data with (JSONObject / JSONArray with
 * put, get and toString). Each wraps a System.Text.Json node, which writes and parses the text.
 * toString escapes every non-ASCII character as \uXXXX, so the ISO-8859-1 files keep any name.
 */
using System.Collections.Generic;
using System.Text.Json.Nodes;

public class JSONObject
{
    private readonly JsonObject node;

    public JSONObject()
    {
        node = new JsonObject();
    }

    public JSONObject(string text)
    {
        node = JsonNode.Parse(text).AsObject();
    }

    private JSONObject(JsonObject node)
    {
        this.node = node;
    }

    /// <summary>
    /// Values are strings, JSONObjects or JSONArrays.
    /// </summary>
    public void put(string key, object value)
    {
        node[key] = ToNode(value);
    }

    /// <summary>
    /// A JSON string comes back as string, an object as JSONObject, an array as JSONArray;
    /// a missing key throws.
    /// </summary>
    public object get(string key)
    {
        JsonNode value;
        if (!node.TryGetPropertyValue(key, out value))
        {
            throw new KeyNotFoundException("JSONObject[\"" + key + "\"] not found.");
        }
        return FromNode(value);
    }

    public string toString()
    {
        return node.ToJsonString();
    }

    internal static JsonNode ToNode(object value)
    {
        if (value is JSONObject)
        {
            return ((JSONObject)value).node;
        }
        if (value is JSONArray)
        {
            return ((JSONArray)value).node;
        }
        return JsonValue.Create((string)value);
    }

    internal static object FromNode(JsonNode value)
    {
        if (value is JsonObject)
        {
            return new JSONObject((JsonObject)value);
        }
        if (value is JsonArray)
        {
            return new JSONArray((JsonArray)value);
        }
        return value == null ? null : value.GetValue<string>();
    }
}

public class JSONArray
{
    internal readonly JsonArray node;

    public JSONArray()
    {
        node = new JsonArray();
    }

    internal JSONArray(JsonArray node)
    {
        this.node = node;
    }

    public void put(object value)
    {
        node.Add(JSONObject.ToNode(value));
    }

    public object get(int i)
    {
        return JSONObject.FromNode(node[i]);
    }

    public int Count()
    {
        return node.Count;
    }
}
