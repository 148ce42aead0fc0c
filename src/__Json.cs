/*
 * Wraps Newtonsoft.Json so that callers handle only plain .NET values. Serialize uses
 * JsonConvert's default settings. Deserialize reads one JSON value into a JToken tree, and
 * ToObject then walks that tree recursively into dictionaries, lists and primitives.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// JSON for the SDK's messages: objects come back as Dictionary&lt;string,object&gt;, arrays as
/// List&lt;object&gt;, numbers as long or double; empty or bad text gives null.
/// </summary>
internal static class __Json
{
    public static string Serialize(object obj)
    {
        return JsonConvert.SerializeObject(obj);
    }

    public static object Deserialize(string json)
    {
        if (string.IsNullOrEmpty(json))
            return null;
        try
        {
            // DateParseHandling.None keeps date-shaped strings as strings instead of turning them
            // into DateTime values.
            using (var reader = new JsonTextReader(new System.IO.StringReader(json)) { DateParseHandling = DateParseHandling.None })
            {
                JToken token = JToken.ReadFrom(reader);
                // A further token after the first value, as in "{} {}", makes the whole text count
                // as bad, so the result is null.
                if (reader.Read())
                    return null;
                return ToObject(token);
            }
        }
        catch (JsonException)
        {
            return null;
        }
    }

    static object ToObject(JToken token)
    {
        switch (token.Type)
        {
            case JTokenType.Object:
                var dict = new Dictionary<string, object>();
                foreach (JProperty p in ((JObject)token).Properties())
                    dict[p.Name] = ToObject(p.Value);
                return dict;
            case JTokenType.Array:
                var list = new List<object>();
                foreach (JToken t in (JArray)token)
                    list.Add(ToObject(t));
                return list;
            case JTokenType.Null:
            case JTokenType.Undefined:
                return null;
            default:
                // Every remaining token type is a JValue, whose Value is its primitive: for
                // example, a whole number comes as long and a fraction as double.
                return ((JValue)token).Value;
        }
    }
}
