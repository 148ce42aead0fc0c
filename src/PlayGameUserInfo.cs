using System.Collections.Generic;

/// <summary>
/// The signed-in player as the phone reports it.
/// </summary>
public class PlayGameUserInfo
{
    public string playerId = "";
    public string displayName = "";

    /// <summary>
    /// Null when the text is not a JSON object.
    /// </summary>
    public static PlayGameUserInfo Parse(string data)
    {
        Dictionary<string, object> json = __Json.Deserialize(data) as Dictionary<string, object>;
        if (json == null)
            return null;
        PlayGameUserInfo info = new PlayGameUserInfo();
        if (json.ContainsKey("playerId")) info.playerId = "" + json["playerId"];
        if (json.ContainsKey("displayName")) info.displayName = "" + json["displayName"];
        return info;
    }
}
