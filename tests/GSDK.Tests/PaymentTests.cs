using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PaymentTests
{
    const string Pay = "com.games.gp.sdks.pay.Payment";

    [Fact]
    public void PayConfigIndexesItemsByChargeIdAndListsStoreNames()
    {
        // The mixed list covers several cases: a null entry, a chargeId 1 given twice, an item
        // with only a mi name and one with only an iOS name.
        Game.Shop(false, new PayItem { chargeId = 1, gpName = "a" }, null, new PayItem { chargeId = 1, gpName = "b" },
            new PayItem { chargeId = 3, miName = "only_mi" }, new PayItem { chargeId = 4, iosName = "ios" });
        // The later item with the same chargeId is the one found.
        Assert.Equal("b", U3DPayConfig.GetPayItem(1).gpName);
        Assert.Null(U3DPayConfig.GetPayItem(3));
        Assert.Equal("ios", U3DPayConfig.GetPayItem(4).iosName);
        // getAllCharges keeps one slot per list entry, the null entry included, holding the gp
        // name or null.
        Assert.Equal(new[] { "a", null, "b", null, null }, U3DPayConfig.getAllCharges());
        U3DPayConfig.Instance.isMIPay = true;
        // Turning isMIPay on for the live config is enough for getAllCharges to read mi names.
        Assert.Equal("only_mi", U3DPayConfig.getAllCharges()[3]);
        // A second, empty shop does not clear what GetPayItem finds.
        Game.Shop(false);
        Assert.Equal("b", U3DPayConfig.GetPayItem(1).gpName);
    }

    [Fact]
    public void UnpaidPurchaseFailsAndAddsNothing()
    {
        Game.Start();
        bool? paid = null;
        // The arguments 1, true, 9 and 4 come back in the payment log as chargeId, isBuyItem,
        // itemIdFor and consumePath; the paid test shows this.
        JALDELIX.pay.DoCharge(1, true, 9, 4, ok => paid = ok);
        // The order is built from item 1 of Game's shop: the gp store, code "gem" and price 2,
        // written without decimals.
        Assert.Equal("{\"type\":\"gp\",\"code\":\"gem\",\"price\":\"2\",\"name\":\"Gem\"}", Game.Last("Buy").Args[0]);
        Assert.Equal(new object[] { false, "__U3DPayCallbackName_" }, new[] { Game.Last("Buy").Args[1], Game.Last("Buy").Args[2] });
        Assert.False(paid);
        Assert.Equal(0f, JALDELIX.pay.TotalPay);
        Assert.DoesNotContain(Phone.Calls, c => c.Method == "Send");
    }

    [Fact]
    public void PaidPurchaseAddsThePriceToBothTotalsAndLogsIt()
    {
        Game.Start(mi: true);
        Phone.Answers[Pay + ".Buy"] = null;
        bool? paid = null;
        JALDELIX.pay.DoCharge(1, true, 9, 4, ok => paid = ok);
        Assert.Contains("\"type\":\"mi\",\"code\":\"mi_gem\",\"price\":\"3\"", (string)Game.Last("Buy").Args[0]);
        Game.Reply("__U3DPayCallbackName_", "OnPaySuccess", "{\"goodsId\":\"mi_gem\"}");
        Assert.True(paid);
        // Both totals grow by the item's gpPrice of 2 here, while the order carried the mi price
        // of 3.
        Assert.Equal(new[] { 2f, 2f }, new[] { JALDELIX.pay.TodayPay, JALDELIX.pay.TotalPay });
        // Send receives the payment log's category number, then chargeId "1" and the label JSON
        // that _Log builds.
        Assert.Equal(new object[] { "3", "1", "{\"isBuyItem\":true,\"itemIdFor\":9,\"consumePath\":4}" }, Game.Last("Send").Args);
    }

    [Fact]
    public void EditorPurchaseSucceedsAtOnce()
    {
        Game.Start(editor: true);
        bool? paid = null;
        // In the editor the charge succeeds without any phone reply, and item 2 adds its price of
        // 5.
        JALDELIX.pay.DoCharge(2, false, 0, 0, ok => paid = ok);
        Assert.True(paid);
        Assert.Equal(5f, JALDELIX.pay.TotalPay);
    }

    [Fact]
    public void MonthlyCheckFailsUnpaidAndPassesWhenThePhoneSaysPaid()
    {
        Game.Start();
        var results = new List<bool>();
        // Unanswered, the check is refused at once, so false is recorded first.
        JALDELIX.pay.CheckMonthValidate(2, results.Add);
        Assert.Equal("__U3DPayCallbackName_", Game.Last("CheckMonthValidate").Args[1]);
        Phone.Answers[Pay + ".CheckMonthValidate"] = null;
        JALDELIX.pay.CheckMonthValidate(2, results.Add);
        Game.Reply("__U3DPayCallbackName_", "OnPaySuccess", "{\"goodsId\":\"vip\"}");
        Assert.Equal(new[] { false, true }, results);
        // A successful monthly check also adds the item's price to the total.
        Assert.Equal(5f, JALDELIX.pay.TotalPay);
        Application.isEditor = true;
        JALDELIX.pay.CheckMonthValidate(2, results.Add);
        Assert.True(results[2]);
    }

    [Fact]
    public void AnalyticsSendsItsEventsAsJson()
    {
        Game.Start();
        var a = JALDELIX.analystics;
        // The phone receives the bool true as the int 1.
        a.SendStreamEvent("level", "{}", true);
        a.SendViewCharges("shop", new List<int> { 1, 2 });
        // An empty list sends nothing, which is why only one sendViewCharges is recorded.
        a.SendViewCharges("shop", new List<int>());
        a.SendCallCharge("shop", 1);
        a.SendChargeSuccess("shop", 2);
        Assert.Equal(new object[] { "level", "{}", 1 }, Game.Last("sendStreamEvent").Args);
        // An item without a displayName appears with "name":null, and prices are sent as text.
        Assert.Equal("[{\"id\":\"gem\",\"name\":\"Gem\",\"index\":\"1\",\"price\":\"2\"},{\"id\":\"vip\",\"name\":null,\"index\":\"2\",\"price\":\"5\"}]",
            Game.Last("sendViewCharges").Args[1]);
        Assert.Single(Phone.Calls, c => c.Method == "sendViewCharges");
        Assert.Equal("{\"id\":\"gem\",\"name\":\"Gem\",\"index\":\"1\",\"price\":\"2\"}", Game.Last("sendCallCharge").Args[1]);
        Assert.Equal("shop", Game.Last("sendChargeSuccess").Args[0]);
        Application.isEditor = true;
        // In the editor, SendLog makes no Send call on the phone.
        a.SendLog("c", "a", "l");
        Assert.DoesNotContain(Phone.Calls, c => c.Method == "Send");
    }
}
