/*
 * Feeds room and player messages to the OnPlayGameSDKCallback object and records what reaches the
 * static PlayGameAPI delegates and the listeners. The test class implements both listener
 * interfaces, and each method appends a line to heard. The order of that list therefore shows the
 * order of delivery. Start must run first in every test, because the delegate fields are static
 * and keep values set by earlier tests.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RoomTests : OnPlayGameListener, OnPlayGameGlobalListener
{
    /// <summary>
    /// Delivery log for both listeners; xUnit creates a new instance for each test, so it starts
    /// empty.
    /// </summary>
    readonly List<string> heard = new List<string>();

    void Start()
    {
        Game.Start();
        // Clears every public static field of both delegate holders by reflection so handlers from
        // another test cannot fire.
        foreach (System.Reflection.FieldInfo f in typeof(PlayGameAPI.GameDelegate).GetFields()) f.SetValue(null, null);
        foreach (System.Reflection.FieldInfo f in typeof(PlayGameAPI.GlobalDelegate).GetFields()) f.SetValue(null, null);
        // Registers this instance as both listeners after the reset.
        JALDELIX.playGame.mListener = this;
        JALDELIX.playGame.mGlobalListener = this;
    }

    [Fact]
    public void RoomMessagesReachTheDelegatesAndTheListener()
    {
        Start();
        PlayGameAPI.GameDelegate.___OnPeerJoinedDelegate = (room, ids) => heard.Add("delegate " + room + " " + string.Join(",", ids));
        PlayGameAPI.GameDelegate.___OnGameStartDelegate = () => heard.Add("delegate start");
        PlayGameAPI.GameDelegate.___OnMessageDelegate = (id, name, text) => heard.Add("delegate " + id + name + text);
        // Where a delegate is set it fires before the listener. Peer ids given as a JSON array, or
        // as a string holding one, are both parsed. A plain string or missing ids gives an empty
        // list.
        Send("OnRoomCreated", "{\"data\":\"r1\"}");
        Send("OnPeerJoined", "{\"data\":\"r1\",\"ids\":[\"p1\",\"p2\"]}");
        Send("OnPeersConnected", "{\"data\":\"r1\",\"ids\":\"[\\\"p3\\\"]\"}");
        Send("OnPeerLeft", "{\"data\":\"r1\"}");
        Send("OnPeersDisconnected", "{\"data\":\"r1\",\"ids\":\"p4\"}");
        // OnGameStart needs no data, so null is sent.
        Send("OnGameStart", null);
        Send("OnMessage", "{\"id\":\"p1\",\"name\":\"Ann\",\"data\":\"hi\"}");
        Send("OnNoLogin", "");
        Send("OnError", "{\"data\":\"boom\"}");
        Assert.Equal(new[] { "created r1", "delegate r1 p1,p2", "joined r1 p1,p2", "connected r1 p3", "left r1 ", "disconnected r1 ",
            "delegate start", "start", "delegate p1Annhi", "message p1 Ann hi", "no login", "error boom" }, heard);
    }

    [Fact]
    public void PlayerAndInvitationMessagesReachTheGlobalSide()
    {
        Start();
        PlayGameUserInfo info = null;
        PlayGameAPI.GlobalDelegate.___OnGetPlayerIdDelegate = (id, name, full) => info = full;
        // An object under data fills id and name. A plain string leaves both empty and passes null
        // full info.
        Send("OnGetPlayerId", "{\"data\":{\"playerId\":\"g1\",\"displayName\":\"Ann\"}}");
        Send("OnGetPlayerId", "{\"data\":\"not json\"}");
        Send("OnInvitationReceived", "{\"id\":\"g2\",\"data\":\"Bob\"}");
        Send("OnInvitationRemoved", "{\"data\":\"g2\"}");
        // info is null because the second OnGetPlayerId overwrote it with null.
        Assert.Null(info);
        Assert.Equal(new[] { "player g1 Ann g1", "player   null", "invited g2 Bob", "removed g2" }, heard);
    }

    static void Send(string method, string data)
    {
        Game.Reply("OnPlayGameSDKCallback", method, data);
    }

    /// <summary>
    /// Joins peer ids with commas, so an empty list leaves nothing after the room id.
    /// </summary>
    static string Ids(List<string> ids) { return string.Join(",", ids); }
    public void OnNoLogin() { heard.Add("no login"); }
    public void OnInRoomError() { heard.Add("room error"); }
    public void OnRoomCreated(string roomId) { heard.Add("created " + roomId); }
    public void OnPeerJoined(string roomId, List<string> peerIds) { heard.Add("joined " + roomId + " " + Ids(peerIds)); }
    public void OnRoomConnecting(string roomId) { heard.Add("connecting " + roomId); }
    public void OnConnectedToRoom(string roomId) { heard.Add("connected to " + roomId); }
    public void OnPeersConnected(string roomId, List<string> peerIds) { heard.Add("connected " + roomId + " " + Ids(peerIds)); }
    public void OnRoomConnected(string roomId) { heard.Add("room connected " + roomId); }
    public void OnGameStart() { heard.Add("start"); }
    public void OnLeftRoom(string roomId) { heard.Add("left room " + roomId); }
    public void OnDisconnectedFromRoom(string roomId) { heard.Add("disconnected from " + roomId); }
    public void OnPeerLeft(string roomId, List<string> peerIds) { heard.Add("left " + roomId + " " + Ids(peerIds)); }
    public void OnPeersDisconnected(string roomId, List<string> peerIds) { heard.Add("disconnected " + roomId + " " + Ids(peerIds)); }
    public void OnJoinedRoom(string roomId) { heard.Add("joined room " + roomId); }
    public void OnError(string message) { heard.Add("error " + message); }
    public void OnMessage(string playerId, string playerName, string message) { heard.Add("message " + playerId + " " + playerName + " " + message); }
    public void OnGetPlayerId(string playerId, string playerName, PlayGameUserInfo fullData) { heard.Add("player " + playerId + " " + playerName + " " + (fullData == null ? "null" : fullData.playerId)); }
    public void OnInvitationReceived(string invitorId, string invitorName) { heard.Add("invited " + invitorId + " " + invitorName); }
    public void OnInvitationRemoved(string playerId) { heard.Add("removed " + playerId); }
}
