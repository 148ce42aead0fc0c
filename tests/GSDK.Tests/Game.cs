using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// The game's part: a fresh app with SDKLinkUI and a shop, started as the example starts it.
class Game : SDKCallback
{
    public readonly List<string> Heard = new List<string>();
    public List<GRewardItem> Rewards;
    static string server;

    public static Game Start(bool editor = false, bool mi = false)
    {
        // Reset must come first: the scene, calls, answers and prefs are static, so without it
        // they would carry over from the previous test.
        Phone.Reset();
        Application.isEditor = editor;
        new GameObject("SDKLinkUI").AddComponent<SDKLinkUI>();
        Shop(mi, new PayItem { chargeId = 1, gpName = "gem", gpPrice = 2f, miName = "mi_gem", miPrice = 3f, displayName = "Gem" },
            new PayItem { chargeId = 2, gpName = "vip", gpPrice = 5f, isMonthly = true });
        Game game = new Game();
        JALDELIX.Init(game);
        return game;
    }

    public static U3DPayConfig Shop(bool mi, params PayItem[] items)
    {
        GameObject go = new GameObject("U3DPayConfig");
        go.SetActive(false);
        U3DPayConfig config = go.AddComponent<U3DPayConfig>();
        config.GPPayItems = items.ToList();
        config.isMIPay = mi;
        go.SetActive(true);
        return config;
    }

    // An editor scene with ServerTest pointed at the test server stand-in.
    public static void UseServer()
    {
        // The server address is static, so one server is started per test run and every test
        // reuses it.
        if (server == null)
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            TestServer.Start(port);
            server = "http://127.0.0.1:" + port + "/";
        }
        new GameObject("ServerTest").AddComponent<ServerTest>().baseUrl = server;
    }

    public static JavaCall Last(string method)
    {
        // Linq's Last throws when no call with that method name was recorded, which fails the
        // test.
        return Phone.Calls.Last(c => c.Method == method);
    }

    // The phone answering: UnitySendMessage to a scene object by name.
    public static void Reply(string objectName, string method, string data)
    {
        // The reply is delivered at once. Find gives null for a missing or inactive object, and
        // the SendMessage call then throws.
        GameObject.Find(objectName).SendMessage(method, data);
    }

    public void OnMailCountChanged(int count) { Heard.Add("mail " + count); }
    public void UseUIMode(int modeId) { Heard.Add("ui " + modeId); }
    public void OnGotServerData(string data, List<GRewardItem> items) { Heard.Add("server " + data); Rewards = items; }
    public string GetUserData() { return "{\"coins\":5}"; }
    public void JumpPage(string data) { Heard.Add("jump " + data); }
    public int GetMaxScore() { return 900; }
    public int GetGameLevel(bool isMax) { return isMax ? 12 : 7; }
    public void ShowTips(string tip) { Heard.Add("tip " + tip); }
}
