/*
 * Exercises the account side through JALDELIX.user: plain queries answered from Phone.Answers,
 * actions recorded in Phone.Calls, and asynchronous results delivered with Game.Reply. The reply
 * goes to the callback object named in the call or to SDKLinkUI. Server data and mail notices
 * arrive on JavaCallback11 and are recorded by the game in Heard and Rewards. Switching
 * Application.isEditor shows the editor answers, which use defaults or fixed values instead of
 * phone answers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class UserTests
{
    /// <summary>
    /// Java class prefix the account calls are recorded under.
    /// </summary>
    const string Sdk = "com.games.gp.sdks.account.GPSDK.";

    [Fact]
    public void AccountAnswersComeFromThePhoneOrTheEditor()
    {
        Game.Start();
        Phone.Answers[Sdk + "getNickName"] = "Ann";
        Phone.Answers[Sdk + "getChannelId"] = "42";
        Phone.Answers[Sdk + "getUid"] = "u7";
        Assert.Equal(new[] { "Ann", "42", "u7" }, new[] { JALDELIX.user.getNickName(), JALDELIX.user.getChannelId(), JALDELIX.user.getUid() });
        Application.isEditor = true;
        // In the editor the nickname is the machine user name and the channel a fixed value.
        Assert.Equal(new[] { Environment.UserName, "9999999" }, new[] { JALDELIX.user.getNickName(), JALDELIX.user.getChannelId() });
    }

    [Fact]
    public void UpdateUserInfoSucceedsOnlyOnStatusOne()
    {
        Game.Start();
        var results = new List<string>();
        // Only status 1 counts as success, and so does an empty reply. Other, missing or null
        // status and unparsable text fail. The raw reply is passed on in every case.
        foreach (string reply in new[] { "{\"status\":1}", "{\"status\":2}", "{}", "{\"status\":null}", "", "not json" })
        {
            JALDELIX.user.updateUserInfo("Ann", "555", (ok, data) => results.Add(ok + " " + data));
            Game.Reply("SDKLinkUI", "OnResult", reply);
        }
        // The phone number is sent before the name, followed by the reply method name.
        Assert.Equal(new object[] { "555", "Ann", "OnResult" }, Game.Last("updateUserInfo").Args);
        Assert.Equal(new[] { "True {\"status\":1}", "False {\"status\":2}", "False {}", "False {\"status\":null}", "True ", "False not json" }, results);
    }

    [Fact]
    public void EditorUpdateUserInfoGoesToTheTestServerOrSucceeds()
    {
        Game.Start(editor: true);
        var results = new List<string>();
        JALDELIX.user.updateUserInfo("Ann", "555", (ok, data) => results.Add(ok + " " + data));
        Game.UseServer();
        JALDELIX.user.updateUserInfo("Bob", "556", (ok, data) => results.Add(ok + " " + data));
        // Without a server the editor succeeds with empty data; with it, the reply echoes the name
        // and phone.
        Assert.Equal(new[] { "True ", "True {\"status\":1,\"data\":{\"nickname\":\"Bob\",\"phone\":\"556\"}}" }, results);
    }

    [Fact]
    public void CDKeyRewardsReachTheGame()
    {
        Game game = Game.Start();
        JALDELIX.user.getCDKey("KEY1");
        Assert.Equal(new object[] { "KEY1" }, Game.Last("getCDKey").Args);
        // Each entry is type, item and count joined by underscores. Type 1 gives 添加物品 and type 2
        // gives 升级物品. Type 3 depends on the item: 1 gives 解锁到指定关卡, 0 gives 解锁后面关卡, -1 gives 开启全关卡,
        // and 5 falls back to 添加物品. Type 9 gives 类型未知. A non-numeric item becomes 0 and the entry
        // is kept.
        string reply = "{\"status\":1,\"data\":[\"1_1001_5\",\"2_7_1\",\"3_1_0\",\"3_0_0\",\"3_-1_0\",\"3_5_0\",\"9_1_1\",\"1_x_2\"]}";
        Game.Reply("JavaCallback11", "OnGotServerData", reply);
        // The raw reply reaches the game exactly once, with the rewards handed over separately.
        Assert.Equal("server " + reply, game.Heard.Single());
        Assert.Equal(new[] { GRewardType.添加物品, GRewardType.升级物品, GRewardType.解锁到指定关卡, GRewardType.解锁后面关卡,
            GRewardType.开启全关卡, GRewardType.添加物品, GRewardType.类型未知, GRewardType.添加物品 }, game.Rewards.Select(r => r.type));
        Assert.Equal(new[] { 1, 1001, 5 }, new[] { game.Rewards[0].typeId, game.Rewards[0].itemId, game.Rewards[0].count });
        Assert.Equal(0, game.Rewards[7].itemId);
    }

    [Fact]
    public void CDKeyRepliesWithoutRewardsGiveNothing()
    {
        Game game = Game.Start();
        // A string status of 0, status 0, no data, data that is not an array, unparsable text and
        // empty text each still notify the game, but with empty text and no rewards.
        foreach (string reply in new[] { "{\"status\":\"0\",\"data\":[\"1_1_1\"]}", "{\"status\":0}", "{\"status\":1}", "{\"status\":1,\"data\":\"1_1_1\"}", "bad", "" })
            Game.Reply("JavaCallback11", "OnGotServerData", reply);
        Assert.Equal(6, game.Heard.Count(h => h == "server "));
        Assert.Null(game.Rewards);
    }

    [Fact]
    public void MailDialogCountAndNotice()
    {
        Game game = Game.Start();
        Phone.Answers[Sdk + "getNeverReadMailNum"] = 4;
        JALDELIX.user.showMailDialog();
        Assert.Equal(4, JALDELIX.user.getNeverReadMailNum());
        Assert.Empty(Game.Last("showMailDialog").Args);
        Game.Reply("JavaCallback11", "OnMailCountChanged", "6");
        // A non-numeric count is ignored, so only the first change reaches the game.
        Game.Reply("JavaCallback11", "OnMailCountChanged", "six");
        Assert.Equal(new[] { "mail 6" }, game.Heard);
        Application.isEditor = true;
        // In the editor the unread count is 1.
        Assert.Equal(1, JALDELIX.user.getNeverReadMailNum());
    }

    [Fact]
    public void HelpAndPagesOpenOnThePhone()
    {
        Game.Start();
        Phone.Answers[Sdk + "gethelpstr"] = "help";
        Phone.Answers[Sdk + "getaboutstr"] = "about";
        User user = JALDELIX.user;
        Assert.Equal(new[] { "help", "about" }, new[] { user.getHelp(), user.getAbout() });
        user.getAdPage();
        user.showActivityDialog();
        user.jumpToGP();
        user.sendJoinGroupPageShow();
        user.jumpToFBPage("fb://page");
        Assert.Equal(new[] { "getAdPage", "showActivityDialog", "jumpToGP", "sendJoinGroupPageShow", "jumpToFBPage" }, Phone.Calls.TakeLast(5).Select(c => c.Method));
        Assert.Equal("fb://page", Game.Last("jumpToFBPage").Args[0]);
        Application.isEditor = true;
        // In the editor help is a fixed text instead of the phone answer.
        Assert.Equal("PC Help", user.getHelp());
    }

    [Fact]
    public void FacebookLoginGivesTheUserOrNull()
    {
        Game.Start();
        var users = new List<ThirdUser>();
        JALDELIX.user.login(users.Add);
        // The callback object name starts with a fixed prefix and is the first argument.
        string name = (string)Game.Last("loginFBWithCallback").Args[0];
        Assert.StartsWith("Facebook_Login_Callback_", name);
        Game.Reply(name, "OnResult", "{\"id\":\"7\",\"name\":\"Ann\",\"score\":30}");
        // An empty reply gives a null user.
        Game.Reply(name, "OnResult", "");
        Assert.Equal(new object[] { "7", "Ann", 30 }, new object[] { users[0].id, users[0].name, users[0].score });
        Assert.Null(users[1]);
    }

    [Fact]
    public void FacebookFriendsScoresAndScoreUpload()
    {
        Game.Start();
        var lists = new List<List<ThirdUser>>();
        JALDELIX.user.getFBFriends(lists.Add);
        // A missing score becomes 0 and a string score parses; the later reply is not an array and
        // gives null.
        Game.Reply((string)Game.Last("getFBFriends").Args[0], "OnResult", "[{\"id\":1,\"name\":\"A\"},{\"id\":2,\"name\":\"B\",\"score\":\"9\"}]");
        JALDELIX.user.getFacebookFriendsScore(lists.Add);
        Game.Reply((string)Game.Last("getFacebookFriendsScoreWithCallback").Args[0], "OnResult", "{\"id\":1}");
        Assert.Equal(new[] { "1 A 0", "2 B 9" }, lists[0].Select(u => u.id + " " + u.name + " " + u.score));
        Assert.Null(lists[1]);
        bool uploaded = false;
        // The callback parameter comes first, but the score is sent second, after the callback
        // object name.
        JALDELIX.user.uploadScoreToFackbook(ok => uploaded = ok, 120);
        object[] args = Game.Last("uploadScoreToFBWithCallback").Args;
        Assert.Equal(120, args[1]);
        Game.Reply((string)args[0], "OnResult", "true");
        Assert.True(uploaded);
    }

    [Fact]
    public void SharingReportsWhetherItWorked()
    {
        Game.Start();
        var shared = new List<bool>();
        JALDELIX.user.shareFackbook(shared.Add, "a.png");
        object[] args = Game.Last("shareFBWithCallback").Args;
        // shareFackbook sends false as the second argument and shareFackbookSlient true;
        // shareTwitter sends an empty string there.
        Assert.Equal(new object[] { false, "a.png" }, args.Skip(1));
        Game.Reply((string)args[0], "OnResult", "True");
        JALDELIX.user.shareFackbookSlient(shared.Add, "b.png");
        Assert.Equal(true, Game.Last("shareFBWithCallback").Args[1]);
        JALDELIX.user.shareTwitter(shared.Add, "c.png");
        args = Game.Last("shareTwitterWithCallback").Args;
        Assert.Equal(new object[] { "", "c.png" }, args.Skip(1));
        Game.Reply((string)args[0], "OnResult", "false");
        JALDELIX.user.sendMessageToFB("d.png");
        Assert.Equal("d.png", Game.Last("sendImageMessageToFB").Args[0]);
        int invited = -1;
        JALDELIX.user.sendGameRequest("join me", n => invited = n);
        args = Game.Last("sendGameRequest").Args;
        Assert.Equal("join me", args[1]);
        // The numeric reply reaches the invite callback as an int.
        Game.Reply((string)args[0], "OnResult", "3");
        Assert.Equal(new[] { true, false }, shared);
        Assert.Equal(3, invited);
    }

    [Fact]
    public void DeviceCallsReachThePhone()
    {
        Game.Start();
        Phone.Answers[Sdk + "isInstallFB"] = true;
        Assert.True(JALDELIX.user.isInstallFB());
        JALDELIX.user.exitGame();
        JALDELIX.user.addMemWatcher();
        // addMemWatcher is recorded as the Java method addMemListener.
        Assert.Equal(new[] { "isInstallFB", "exitGame", "addMemListener" }, Phone.Calls.TakeLast(3).Select(c => c.Method));
        Application.isEditor = true;
        Assert.False(JALDELIX.user.isInstallFB());
    }

    [Fact]
    public void UserRankRepliesComeThroughSDKLinkUI()
    {
        Game.Start();
        var replies = new List<string>();
        JALDELIX.user.uploadRankScore(50, replies.Add);
        // Both rank calls end with the reply method name, and the replies arrive through SDKLinkUI
        // unchanged.
        Assert.Equal(new object[] { 50, "OnUploadRankScoreResultReceiver" }, Game.Last("uploadRankScoreT").Args);
        Game.Reply("SDKLinkUI", "OnUploadRankScoreResultReceiver", "up");
        JALDELIX.user.getRankData(replies.Add);
        Assert.Equal(new object[] { "OnGetRankDataResultReceiver" }, Game.Last("getRanksDataT").Args);
        Game.Reply("SDKLinkUI", "OnGetRankDataResultReceiver", "ranks");
        Assert.Equal(new[] { "up", "ranks" }, replies);
    }

    [Fact]
    public void LocalPushReportsTheIdAndTheDeleteCount()
    {
        Game.Start();
        var ids = new List<int>();
        JALDELIX.user.sendPushAtTime("T", "M", new DateTime(2026, 12, 14, 14, 5, 9), ids.Add);
        object[] args = Game.Last("sendPushAtTime").Args;
        // The time is sent as text in year-month-day hours:minutes:seconds form, with the callback
        // object name fourth.
        Assert.Equal(new object[] { "T", "M", "2026-12-14 14:05:09" }, args.Take(3));
        foreach (string reply in new[] { "{\"status\":1,\"data\":{\"id\":\"420\"}}", "{\"status\":1}", "{\"data\":{\"id\":\"x\"}}", "not json" })
            Game.Reply((string)args[3], "OnResult", reply);
        // Status 1 with a string id parses it to 420. Status 1 without data gives -1, a
        // non-numeric id without status gives 0, and unparsable text gives -1.
        Assert.Equal(new[] { 420, -1, 0, -1 }, ids);
        var counts = new List<int>();
        JALDELIX.user.delPush("420,421", counts.Add);
        args = Game.Last("delPush").Args;
        Assert.Equal("420,421", args[0]);
        foreach (string reply in new[] { "{\"status\":1,\"data\":{\"actually_del\":2,\"id\":\"420\"}}", "{\"data\":5}", "not json" })
            Game.Reply((string)args[1], "OnResult", reply);
        // Only actually_del supplies the count; other shapes give 0.
        Assert.Equal(new[] { 2, 0, 0 }, counts);
        JALDELIX.user.delPush("1", null);
        // A null callback sends an empty string where the callback object name would go.
        Assert.Equal(new object[] { "1", "" }, Game.Last("delPush").Args);
    }

    [Fact]
    public void RemoteSettingsComeFromThePhoneOrTheDefaults()
    {
        Game.Start();
        Phone.Answers[Sdk + "getRemoteStringParam"] = "on";
        Phone.Answers[Sdk + "getRemoteBooleanParam"] = true;
        Phone.Answers[Sdk + "getRemoteLongParam"] = 9L;
        Phone.Answers[Sdk + "getRemoteDoubleParam"] = 0.5;
        User user = JALDELIX.user;
        Assert.Equal(new object[] { "on", true, 9L, 0.5 }, new object[] { user.getRemoteStringParam("k", "off"), user.getRemoteBooleanParam("k", false), user.getRemoteLongParam("k", 1), user.getRemoteDoubleParam("k", 2) });
        // The default travels with the key, widened to long for the long query.
        Assert.Equal(new object[] { "k", 1L }, Game.Last("getRemoteLongParam").Args);
        Application.isEditor = true;
        // In the editor the given defaults come back unchanged.
        Assert.Equal(new object[] { "off", 2.0 }, new object[] { user.getRemoteStringParam("k", "off"), user.getRemoteDoubleParam("k", 2) });
    }
}
