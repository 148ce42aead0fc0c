/*
 * Checks what initialization sends to the phone and what comes back: notices through the
 * JavaCallback11 object, and answers from the SDKGetterInf passed to initAPI.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void InitSendsInitApiAndProductsAndStartsEverySide()
    {
        Game.Start();
        object[] init = Game.Last("initAPI").Args;
        // initAPI carries false at index 1, the getter at index 2 and the callback object name at
        // index 3.
        Assert.Equal(new object[] { false, "JavaCallback11" }, new[] { init[1], init[3] });
        Assert.IsType<SDKGetterInf>(init[2]);
        Assert.Equal("[gem, vip]", Game.Last("setProducts").Args[0].ToString());
        JALDELIX.analystics.SendLog("c", "a", "l");
        JALDELIX.push.startMoreGame();
        Assert.Equal("com.games.gp.sdks.analysis.Analystics", Game.Last("Send").Class);
        Assert.Equal("com.games.gp.sdks.ad.AdSDKApi", Game.Last("showAppWall").Class);
        Assert.NotNull(GameObject.Find("OnPlayGameSDKCallback"));
    }

    [Fact]
    public void NoticesAndQuestionsFromThePhoneReachTheGame()
    {
        Game game = Game.Start();
        // Each notice reaches the game callback, which records it in Heard.
        Game.Reply("JavaCallback11", "UseUIMode", "11");
        Game.Reply("JavaCallback11", "JumpPage", "{\"page\":2}");
        Game.Reply("JavaCallback11", "ShowTips", "level up");
        Assert.Equal(new[] { "ui 11", "jump {\"page\":2}", "tip level up" }, game.Heard);
        SDKGetterInf getter = (SDKGetterInf)Game.Last("initAPI").Args[2];
        Assert.Equal("{\"coins\":5}", getter.GetUserData());
        Assert.Equal(new[] { 900, 12, 7 }, new[] { getter.GetMaxScore(), getter.GetGameLevel(true), getter.GetGameLevel(false) });
    }

    [Fact]
    public void WithoutAGameCallbackTheDefaultAnswers()
    {
        // Init with a null game callback still passes a getter, which then answers an empty user
        // data string and a max score of 1.
        Phone.Reset();
        Game.Shop(false, new PayItem { chargeId = 1, gpName = "gem" });
        JALDELIX.Init(null);
        SDKGetterInf getter = (SDKGetterInf)Game.Last("initAPI").Args[2];
        Assert.Equal("", getter.GetUserData());
        Assert.Equal(1, getter.GetMaxScore());
    }

    [Fact]
    public void EditorStartSendsNothingToThePhone()
    {
        // The editor creates the callback object while making no phone calls.
        Game.Start(editor: true);
        Assert.Empty(Phone.Calls);
        Assert.NotNull(GameObject.Find("JavaCallback11"));
    }
}
