/*
 * Drives the push and ad side of the SDK through the test helpers. Each test resets state with
 * Game.Start and primes Phone.Answers with return values keyed by Java class plus method name. It
 * then calls JALDELIX.push and inspects the recorded call through Game.Last or Phone.Calls.
 * Asynchronous results are simulated with Game.Reply, which sends a named message to the callback
 * object whose name the SDK passed as a call argument. Setting Application.isEditor switches the
 * SDK to its editor branch, where the tests expect answers without a matching phone result.
 */
using System.Collections.Generic;
using System.Linq;
using GSDKInternal;
using UnityEngine;
using Xunit;

public class PushTests
{
    /// <summary>
    /// Java class prefix the ad calls are recorded under; each Phone.Answers key is this prefix
    /// plus the method name.
    /// </summary>
    const string Ad = "com.games.gp.sdks.ad.AdSDKApi.";

    [Fact]
    public void PromotionParsesGamesSkipsBadEntriesAndReportsClicks()
    {
        Game.Start();
        // One full entry is followed by malformed ones: a non-numeric id, no id, a bare number, a
        // non-numeric screen, and a numeric id written as a string. Only ids 7 and 9 survive. So
        // an entry needs an id that converts to an int, and a screen value that does not convert
        // drops the entry as well.
        Phone.Answers[Ad + "GetPushDataJson"] = "[{\"id\":7,\"title\":\"T\",\"download_link\":\"u\",\"url_scheme\":\"p\",\"screen\":1}," +
            "{\"id\":\"x\"},{\"title\":\"no id\"},5,{\"id\":8,\"screen\":\"wide\"},{\"id\":\"9\"}]";
        List<GameShowData> games = null;
        // The bool and the int are forwarded unchanged to GetPushDataJson, as the next assertion
        // checks.
        JALDELIX.push.GetGamePromotionData(true, 2, g => games = g);
        Assert.Equal(new object[] { true, 2 }, Game.Last("GetPushDataJson").Args);
        Assert.Equal(new[] { 7, 9 }, games.Select(g => g.id));
        // A missing icon becomes an empty string rather than null, and screen 1 maps to
        // isHorizontal true.
        Assert.Equal(new object[] { "T", "u", "p", true, "" }, new object[] { games[0].title, games[0].downloadUrl, games[0].packageName, games[0].isHorizontal, games[0].icon });
        // The entry with id 9 has no screen, so isHorizontal stays false.
        Assert.False(games[1].isHorizontal);
        // Each parsed game carries a click callback that reports its own id together with the
        // given value through CallPushEvent.
        games[0].clickEvt(3);
        Assert.Equal(new object[] { 7, 3 }, Game.Last("CallPushEvent").Args);
        JALDELIX.push.SendGamePromotionLog(2, 7);
        // The game id is sent as a string while the first argument stays an int.
        Assert.Equal(new object[] { 2, "7" }, Game.Last("SendGamePromotionLog").Args);
    }

    [Fact]
    public void PromotionTextThatIsNotAListGivesNull()
    {
        Game.Start();
        var got = new List<List<GameShowData>>();
        // Three inputs each yield a null list: empty text, a JSON object instead of an array, and
        // any call made in the editor.
        Phone.Answers[Ad + "GetPushDataJson"] = "";
        JALDELIX.push.GetGamePromotionData(false, 0, got.Add);
        Phone.Answers[Ad + "GetPushDataJson"] = "{\"id\":1}";
        JALDELIX.push.GetGamePromotionData(false, 0, got.Add);
        Application.isEditor = true;
        JALDELIX.push.GetGamePromotionData(false, 0, got.Add);
        Assert.Equal(new List<GameShowData>[] { null, null, null }, got);
    }

    [Fact]
    public void AdShowsAndReportsResultTypeReasonAndTime()
    {
        Game.Start();
        string result = null;
        JALDELIX.push.ShowAdAndVideo(4, (ok, type, reason, time) => result = ok + " " + type + " " + reason + " " + time);
        object[] args = Game.Last("ShowWithCallbackName").Args;
        Assert.Equal(4, args[0]);
        // args[1] names the callback object created for this ad. Type 1 maps to PushType.Video and
        // reason 2 to AdPlayResultCode.CD. The time 3.7 arrives as 3, so it is truncated to an
        // int.
        Game.Reply((string)args[1], "OnAdResult", "{\"result\":false,\"type\":1,\"reason\":2,\"time\":3.7}");
        Assert.Equal("False Video CD 3", result);
        // The callback object no longer exists after it has delivered its result.
        Assert.Null(GameObject.Find((string)args[1]));
    }

    [Fact]
    public void EditorAdSucceedsAsInterstitialOrVideoByPosition()
    {
        // In the editor the callback fires at once with success. Position -1 reports PushType.AD
        // and position 1 reports PushType.Video.
        Game.Start(editor: true);
        var types = new List<PushType>();
        JALDELIX.push.ShowAdAndVideo(-1, (ok, type, reason, time) => types.Add(type));
        JALDELIX.push.ShowAdAndVideo(1, (ok, type, reason, time) => { Assert.True(ok); Assert.Equal(AdPlayResultCode.成功, reason); types.Add(type); });
        Assert.Equal(new[] { PushType.AD, PushType.Video }, types);
    }

    [Fact]
    public void AdReadinessAsksThePhoneWithEachAdType()
    {
        Game.Start();
        // One answer serves every isAdReady call, so all five checks below report true.
        Phone.Answers[Ad + "isAdReady"] = true;
        var ready = new List<bool>();
        Push push = JALDELIX.push;
        push.CheckIsInterstitialAdReady(3, ready.Add);
        push.CheckIsVideoAdReady(3, ready.Add);
        push.CheckIsBannerAdReady(3, ready.Add);
        push.CheckIsPopBannerAdReady(3, ready.Add);
        push.CheckIsNativeAdReady(ready.Add);
        // Args[1] is the ad type code each check sends: interstitial 0, video 1, banner 2, pop
        // banner 5, native 6.
        Assert.Equal(new[] { 0, 1, 2, 5, 6 }, Phone.Calls.Where(c => c.Method == "isAdReady").Select(c => (int)c.Args[1]));
        Assert.Equal(5, ready.Count(r => r));
        int thread = 0;
        // The native check runs its callback on the caller's managed thread.
        push.CheckIsNativeAdReady(r => thread = System.Environment.CurrentManagedThreadId);
        Assert.Equal(System.Environment.CurrentManagedThreadId, thread);
        // With no current activity, and then in the editor, the video check reports false.
        Phone.Answers["com.unity3d.player.UnityPlayer.currentActivity"] = null;
        push.CheckIsVideoAdReady(3, ready.Add);
        Application.isEditor = true;
        push.CheckIsVideoAdReady(3, ready.Add);
        Assert.Equal(new[] { false, false }, ready.Skip(5));
    }

    [Fact]
    public void BannersShowHideResumeAndReport()
    {
        Game.Start();
        var shown = new List<bool>();
        // The two-argument ShowBanner puts the callback object name at Args[1]; the overload with
        // a bool shifts it to Args[2].
        JALDELIX.push.ShowBanner(1, shown.Add);
        Game.Reply((string)Game.Last("ShowBanner").Args[1], "OnAdResult", "{\"result\":true}");
        JALDELIX.push.ShowBanner(2, true, shown.Add);
        Assert.Equal(new object[] { 2, true }, Game.Last("ShowBanner").Args.Take(2));
        Game.Reply((string)Game.Last("ShowBanner").Args[2], "OnAdResult", "{\"result\":false}");
        Assert.Equal(new[] { true, false }, shown);
        // Plain banner calls pass false as their only argument; the pop banner test below expects
        // the same Java methods with true.
        Phone.Answers[Ad + "HasBannerShow"] = true;
        JALDELIX.push.HideBanner();
        JALDELIX.push.ResumeBanner();
        Assert.True(JALDELIX.push.HasBannerShow());
        Assert.Equal(new object[] { false }, Game.Last("HideBanner").Args);
        Assert.Equal(new object[] { false }, Game.Last("ResumeBanner").Args);
        Assert.Equal(new object[] { false }, Game.Last("HasBannerShow").Args);
    }

    [Fact]
    public void PopBannersCheckTheSizeShowHideAndResume()
    {
        Game.Start();
        var shown = new List<bool>();
        // A width of 0 makes the callback report false with no ShowBannerWithConfig call. The
        // valid size and offsets are passed through in order, with the callback object name sixth.
        JALDELIX.push.ShowPopBanner(1, 0, 50, 0, 0, shown.Add);
        Assert.DoesNotContain(Phone.Calls, c => c.Method == "ShowBannerWithConfig");
        JALDELIX.push.ShowPopBanner(1, 300, 50, 10, 20, shown.Add);
        object[] args = Game.Last("ShowBannerWithConfig").Args;
        Assert.Equal(new object[] { 1, 300, 50, 10, 20 }, args.Take(5));
        Game.Reply((string)args[5], "OnAdResult", "{\"result\":true}");
        Assert.Equal(new[] { false, true }, shown);
        JALDELIX.push.HidePopBanner();
        JALDELIX.push.ResumePopBanner();
        // No answer is primed for HasBannerShow here, so the query comes back false.
        Assert.False(JALDELIX.push.HasPopBannerShow());
        Assert.Equal(new object[] { true }, Game.Last("HideBanner").Args);
        Assert.Equal(new object[] { true }, Game.Last("ResumeBanner").Args);
        Assert.Equal(new object[] { true }, Game.Last("HasBannerShow").Args);
    }

    [Fact]
    public void NativeAdShowsReportsAndHides()
    {
        Game.Start();
        bool shown = false;
        JALDELIX.push.ShowNative(2, 10, 20, 90, ok => shown = ok, 0xFFF);
        object[] args = Game.Last("ShowNative").Args;
        // ShowNative reorders its arguments. The three numbers and the last parameter go first,
        // the first parameter fifth, and the callback object name sixth.
        Assert.Equal(new object[] { 10, 20, 90, 0xFFF, 2 }, args.Take(5));
        Game.Reply((string)args[5], "OnAdResult", "{\"result\":true}");
        Assert.True(shown);
        JALDELIX.push.HideNative();
        Assert.Equal(new object[] { false }, Game.Last("HideNative").Args);
    }

    [Fact]
    public void AdSettingsAndQueriesReachThePhone()
    {
        Game.Start();
        Phone.Answers[Ad + "hasAdType"] = true;
        Phone.Answers[Ad + "isLimit"] = true;
        Phone.Answers[Ad + "getVideoPosInfo"] = "{\"1\":3}";
        Push push = JALDELIX.push;
        push.SetIsVIP(true);
        push.SetQUARORIOWallTipsFormatAndBaisicMoneyNum("get {0}", 5);
        // hasAdType sends PushType.QUARORIOWall as code 3.
        Assert.True(push.hasAdType(PushType.QUARORIOWall));
        // canPlayToday asks isLimit with the position and the Video code 1 and returns the
        // opposite, so a true limit gives false.
        Assert.False(push.canPlayToday(4, PushType.Video));
        Assert.Equal("{\"1\":3}", push.getVideoPosInfo());
        Assert.Equal(new object[] { true }, Game.Last("SetIsVip").Args);
        Assert.Equal(new object[] { "get {0}", 5 }, Game.Last("setRewardTipTemplate").Args);
        Assert.Equal(new object[] { 3 }, Game.Last("hasAdType").Args);
        Assert.Equal(new object[] { 4, 1 }, Game.Last("isLimit").Args);
    }

    [Fact]
    public void MoreGamesAskAndOpenTheAppWall()
    {
        Game.Start();
        Phone.Answers[Ad + "canAppWallShow"] = true;
        Assert.True(JALDELIX.push.canShowMoreGame());
        JALDELIX.push.startMoreGame();
        Assert.Equal("showAppWall", Phone.Calls.Last().Method);
        // In the editor canShowMoreGame still reports true.
        Application.isEditor = true;
        Assert.True(JALDELIX.push.canShowMoreGame());
    }
}
