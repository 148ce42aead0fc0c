/*
 * Exercises CommonRank leaderboards and CommonPVPRank calls. On the phone each call records a Java
 * method whose last argument names a reply method on the SDKLinkUI object. Game.Reply to that
 * method delivers the text to the matching callback, either parsed or raw. In the editor, calls
 * answer at once with empty results, or, after Game.UseServer, go to a test server without any
 * phone call. CallEveryPvp issues the six PVP calls in a fixed order shared by two tests.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RankTests
{
    [Fact]
    public void LeaderboardSetsScoresAndParsesRanks()
    {
        Game.Start();
        string set = null;
        CommonRank.Instance.SetRanks("week", 10f, "{}", (score, ext, data) => set = score + " " + ext);
        // The SetRanks overload without an extra score sends -1 in its place.
        Assert.Equal(new object[] { "week", 10f, -1f, "{}", "OnSetRanksCallback" }, Game.Last("setRanksT").Args);
        Game.Reply("SDKLinkUI", "OnSetRanksCallback", "{\"data\":{\"score\":12,\"score_ext\":3}}");
        Assert.Equal("12 3", set);
        // A data value that is not an object resets both numbers to -1.
        Game.Reply("SDKLinkUI", "OnSetRanksCallback", "{\"data\":[]}");
        Assert.Equal("-1 -1", set);
        CommonRankData got = null;
        CommonRank.Instance.GetRanks("week", 20, "{}", d => got = d);
        Assert.Equal(new object[] { "week", 20, "{}", "OnGetRanksCallback" }, Game.Last("getRanksT").Args);
        // myRank.score arrives as the string 8.5 and still parses; a missing nickname becomes
        // empty and a missing score_ext -1. In data, the bare 7 and the null are dropped. The
        // non-numeric rank becomes 0 and the empty object keeps its defaults, leaving two ranks.
        Game.Reply("SDKLinkUI", "OnGetRanksCallback", "{\"myRank\":{\"uid\":\"u1\",\"rank\":4,\"score\":\"8.5\"},\"data\":[{\"nickname\":\"A\",\"rank\":\"x\"},7,null,{}]}");
        Assert.Equal(new object[] { "u1", "", 4, 8.5f, -1f }, new object[] { got.myRank.uid, got.myRank.nickname, got.myRank.rankNum, got.myRank.score, got.myRank.scoreExt });
        Assert.Equal(new[] { "A 0 -1", " -1 -1" }, got.ranks.Select(r => r.nickname + " " + r.rankNum + " " + r.score));
        // Unparsable text is kept as data, with myRank null and ranks an empty list rather than
        // null.
        Game.Reply("SDKLinkUI", "OnGetRanksCallback", "oops");
        Assert.Equal("oops", got.data);
        Assert.Null(got.myRank);
        Assert.Empty(got.ranks);
    }

    [Fact]
    public void EditorLeaderboardGoesToTheTestServer()
    {
        Game.Start(editor: true);
        string set = null;
        CommonRankData got = null;
        CommonRank.Instance.SetRanks("week", 10f, "{}", (score, ext, data) => set = score + " " + ext);
        CommonRank.Instance.GetRanks("week", 20, "{}", d => got = d);
        // Without a server, editor SetRanks reports -1 for both numbers and GetRanks gives empty
        // data.
        Assert.Equal("-1 -1", set);
        Assert.Equal("", got.data);
        Game.UseServer();
        CommonRank.Instance.SetRanks("week", 10f, 2f, "{}", (score, ext, data) => set = score + " " + ext);
        CommonRank.Instance.GetRanks("week", 20, "{}", d => got = d);
        // With the server, the scores come back as sent, the limit travels as the string 20, and
        // no phone call is recorded.
        Assert.Equal("10 2", set);
        Assert.Contains("\"limit\":\"20\"", got.data);
        Assert.Empty(Phone.Calls);
    }

    [Fact]
    public void PvpCallsReachThePhoneAndRepliesReachTheirCallbacks()
    {
        Game.Start();
        var replies = new List<string>();
        CallEveryPvp("{\"hp\":3}", true, replies.Add);
        // Each recorded call is printed without its last argument, the reply method name; the bool
        // prints as True and the floats without decimals.
        Assert.Equal(new[] { "setPvpArchiveT {\"hp\":3}", "getPvpArchiveT arena", "getPvpRankT arena 1 10 True", "setPvpRankT arena 5",
            "getPvpRivalT arena f1", "getPvpNearUsersT arena 30" }, Phone.Calls.TakeLast(6).Select(c => c.Method + " " + string.Join(" ", c.Args.Take(c.Args.Length - 1))));
        foreach (JavaCall call in Phone.Calls.TakeLast(6))
            Game.Reply("SDKLinkUI", (string)call.Args.Last(), call.Method);
        Assert.Equal(new[] { "setPvpArchiveT", "getPvpArchiveT", "getPvpRankT", "setPvpRankT", "getPvpRivalT", "getPvpNearUsersT" }, replies);
    }

    [Fact]
    public void CommonPvpDataIsRoutedByActionCode()
    {
        Game.Start();
        var replies = new List<string>();
        CommonPVPRank.Instance.getCommonPVPData("a", new Dictionary<string, string> { { "k", "v" } }, d => replies.Add("a " + d));
        CommonPVPRank.Instance.getCommonPVPData("b", null, d => replies.Add("b " + d));
        // Parameters are serialized to a JSON object; null parameters become an empty string, as
        // the next line checks.
        Assert.Equal(new object[] { "a", "{\"k\":\"v\"}", "OnGetCommonPVPDataCallback" }, Phone.Calls[Phone.Calls.Count - 2].Args);
        Assert.Equal("", Game.Last("getCommonDataT").Args[1]);
        // Replies are routed by actionCode. Unknown, empty and missing codes reach no callback,
        // and neither does unparsable text; the known codes b and a each reach their own callback.
        foreach (string reply in new[] { "{\"actionCode\":\"b\",\"n\":1}", "{\"actionCode\":\"zzz\"}", "{\"actionCode\":\"\"}", "", "bad", "{\"actionCode\":\"a\"}" })
            Game.Reply("SDKLinkUI", "OnGetCommonPVPDataCallback", reply);
        Assert.Equal(new[] { "b {\"actionCode\":\"b\",\"n\":1}", "a {\"actionCode\":\"a\"}" }, replies);
    }

    [Fact]
    public void EditorPvpGoesToTheTestServer()
    {
        Game.Start(editor: true);
        var replies = new List<string>();
        CommonPVPRank pvp = CommonPVPRank.Instance;
        pvp.GetPvpArchive("arena", replies.Add);
        pvp.getCommonPVPData("a", null, replies.Add);
        // Without a server the archive returns empty text, and common data returns only the action
        // code.
        Assert.Equal(new[] { "", "{\"actionCode\":\"a\"}" }, replies);
        Game.UseServer();
        replies.Clear();
        CallEveryPvp("{}", false, replies.Add);
        pvp.getCommonPVPData("a", new Dictionary<string, string> { { "k", "v" } }, replies.Add);
        // Each server reply wraps the echoed request in a 19-character prefix and one trailing
        // character, which the Substring strips. All parameters travel as strings, with false sent
        // as 0.
        Assert.Equal(new[] { "{\"data\":\"{}\"}", "{\"type\":\"arena\"}", "{\"startR\":\"1\",\"endR\":\"10\",\"type\":\"arena\",\"old\":\"0\"}",
            "{\"value\":\"5\",\"type\":\"arena\"}", "{\"fuid\":\"f1\",\"type\":\"arena\"}", "{\"value\":\"30\",\"type\":\"arena\"}" },
            replies.Take(6).Select(r => r.Substring(19, r.Length - 20)));
        // The common data reply nests the parameters as an escaped JSON string under param.
        Assert.Equal("{\"status\":1,\"data\":{\"action\":\"a\",\"param\":\"{\\\"k\\\":\\\"v\\\"}\"},\"actionCode\":\"a\"}", replies[6]);
    }

    static void CallEveryPvp(string archive, bool oldRank, System.Action<string> reply)
    {
        CommonPVPRank pvp = CommonPVPRank.Instance;
        pvp.SetPvpArchive(archive, reply);
        pvp.GetPvpArchive("arena", reply);
        pvp.GetPvpRank("arena", 1, 10, oldRank, reply);
        pvp.SetPvpRank("arena", 5f, reply);
        pvp.GetPvpRival("arena", "f1", reply);
        pvp.GetPvpUserList("arena", 30f, reply);
    }
}
