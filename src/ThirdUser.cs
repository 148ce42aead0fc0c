/*
 * Turns an object returned by __Json.Deserialize into a ThirdUser, reading each field that is
 * present and non-null through ToString.
 */
using System.Collections.Generic;

/// <summary>
/// A Facebook user: id, name and score; absent fields stay "" and 0.
/// </summary>
public class ThirdUser
{
    public string id = "";
    public string name = "";
    public int score;

    internal static ThirdUser Parse(Dictionary<string, object> json)
    {
        if (json == null)
            return null;
        ThirdUser user = new ThirdUser();
        if (json.ContainsKey("id") && json["id"] != null) user.id = json["id"].ToString();
        if (json.ContainsKey("name") && json["name"] != null) user.name = json["name"].ToString();
        // Text that is not an int, such as a double 12.5 or a number past int range, leaves score
        // 0, because TryParse writes 0 when it fails.
        if (json.ContainsKey("score") && json["score"] != null) int.TryParse(json["score"].ToString(), out user.score);
        return user;
    }
}
