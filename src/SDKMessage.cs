using System.Collections.Generic;

/// <summary>
/// A JSON message from the phone. Every field is read as text: a nested object or array as its
/// JSON, so it can be parsed again.
/// </summary>
internal class SDKMessage
{
    Dictionary<string, object> fields;
    public string data;

    public static SDKMessage Parse(string json)
    {
        SDKMessage msg = new SDKMessage();
        msg.fields = __Json.Deserialize(json) as Dictionary<string, object> ?? new Dictionary<string, object>();
        msg.data = msg.tryGet("data", "");
        return msg;
    }

    public string tryGet(string key, string def)
    {
        object value;
        if (!fields.TryGetValue(key, out value) || value == null)
            return def;
        if (value is Dictionary<string, object> || value is List<object>)
            return __Json.Serialize(value);
        return System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
    }
}
