/*
 * Receives room and player events as strings and fans each one out to two kinds of receivers. A
 * handler that takes a string parses it with SDKMessage.Parse, then calls the matching static
 * delegate if it is set, and afterwards the matching listener method if a listener is set. Room
 * and game events go to PlayGameAPI.GameDelegate and mListener; player ID and invitation events go
 * to PlayGameAPI.GlobalDelegate and mGlobalListener. Peer events also decode an ids field into a
 * list of strings.
 */
using System.Collections.Generic;
using UnityEngine;

public class OnPlayGameSDKCallback : MonoBehaviour
{
    /// <summary>
    /// Per-game listener for room events; it and the GameDelegate delegates can both be set, and
    /// each gets every event.
    /// </summary>
    public OnPlayGameListener mListener = null;
    /// <summary>
    /// Listener for player ID and invitation events, called after the matching GlobalDelegate
    /// delegate.
    /// </summary>
    public OnPlayGameGlobalListener mGlobalListener = null;

    public void OnNoLogin(string message)
    {
        // The message text is not read; only the fact of the event is passed on, delegate first,
        // then listener.
        if (PlayGameAPI.GameDelegate.___OnNoLoginDelegate != null)
        {
            PlayGameAPI.GameDelegate.___OnNoLoginDelegate();
        }

        if (mListener != null)
            mListener.OnNoLogin();
    }

    public void OnInRoomError(string message)
    {
        if (PlayGameAPI.GameDelegate.___OnInRoomErrorDelegate != null)
        {
            PlayGameAPI.GameDelegate.___OnInRoomErrorDelegate();
        }

        if (mListener != null)
            mListener.OnInRoomError();
    }

    public void OnRoomCreated(string data)
    {
        SDKMessage msg = SDKMessage.Parse(data);
        if (PlayGameAPI.GameDelegate.___OnRoomCreatedDelegate != null)
        {
            // Only msg.data is passed on; other fields of the message are not forwarded.
            PlayGameAPI.GameDelegate.___OnRoomCreatedDelegate(msg.data);
        }

        if (mListener != null)
            mListener.OnRoomCreated(msg.data);
    }

    public void OnPeerJoined(string data)
    {
        SDKMessage msg = SDKMessage.Parse(data);

        // The ids field is read as JSON text and converted element by element; if it does not
        // decode to a list, receivers get an empty list, never null. For example ["p1","p2"]
        // yields two strings.
        List<string>  ids = new List<string>();
        List<object> tokens = __Json.Deserialize(msg.tryGet("ids", "")) as List<object>;
        if (tokens != null) {
            for (int i = 0; i < tokens.Count; i++)
            {
                ids.Add(tokens[i].ToString());
            }
        }

        if (PlayGameAPI.GameDelegate.___OnPeerJoinedDelegate != null)
        {
            PlayGameAPI.GameDelegate.___OnPeerJoinedDelegate(msg.data, ids);
        }

        if (mListener != null)
            mListener.OnPeerJoined(msg.data, ids);
    }

    public void OnRoomConnecting(string data)
    {
        SDKMessage msg = SDKMessage.Parse(data);
        if (PlayGameAPI.GameDelegate.___OnRoomConnectingDelegate != null)
        {
            PlayGameAPI.GameDelegate.___OnRoomConnectingDelegate(msg.data);
        }

        if (mListener != null)
            mListener.OnRoomConnecting(msg.data);
    }

    public void OnConnectedToRoom(string data)
    {
        SDKMessage msg = SDKMessage.Parse(data);
        if (PlayGameAPI.GameDelegate.___OnConnectedToRoomDelegate != null)
        {
            PlayGameAPI.GameDelegate.___OnConnectedToRoomDelegate(msg.data);
        }

        if (mListener != null)
            mListener.OnConnectedToRoom(msg.data);
    }

    public void OnPeersConnected(string data)
    {
        SDKMessage msg = SDKMessage.Parse(data);

        // Same ids decoding as OnPeerJoined.
        List<string> ids = new List<string>();
        List<object> tokens = __Json.Deserialize(msg.tryGet("ids", "")) as List<object>;
        if (tokens != null)
        {
            for (int i = 0; i < tokens.Count; i++)
            {
                ids.Add(tokens[i].ToString());
            }
        }

        if (PlayGameAPI.GameDelegate.___OnPeersConnectedDelegate != null)
        {
            PlayGameAPI.GameDelegate.___OnPeersConnectedDelegate(msg.data, ids);
        }

        if (mListener != null)
            mListener.OnPeersConnected(msg.data, ids);
    }

    public void OnRoomConnected(string data)
    {
        SDKMessage msg = SDKMessage.Parse(data);
        if (PlayGameAPI.GameDelegate.___OnRoomConnectedDelegate != null)
        {
            PlayGameAPI.GameDelegate.___OnRoomConnectedDelegate(msg.data);
        }

        if (mListener != null)
            mListener.OnRoomConnected(msg.data);
    }

    public void OnGameStart()
    {
        if (PlayGameAPI.GameDelegate.___OnGameStartDelegate != null)
        {
            // Takes no argument, unlike the other room events.
            PlayGameAPI.GameDelegate.___OnGameStartDelegate();
        }

        if (mListener != null)
            mListener.OnGameStart();
    }

    public void OnLeftRoom(string data)
    {
        SDKMessage msg = SDKMessage.Parse(data);
        if (PlayGameAPI.GameDelegate.___OnLeftRoomDelegate != null)
        {
            PlayGameAPI.GameDelegate.___OnLeftRoomDelegate(msg.data);
        }

        if (mListener != null)
            mListener.OnLeftRoom(msg.data);
    }

    public void OnDisconnectedFromRoom(string data)
    {
        SDKMessage msg = SDKMessage.Parse(data);
        if (PlayGameAPI.GameDelegate.___OnDisconnectedFromRoomDelegate != null)
        {
            PlayGameAPI.GameDelegate.___OnDisconnectedFromRoomDelegate(msg.data);
        }

        if (mListener != null)
            mListener.OnDisconnectedFromRoom(msg.data);
    }

    public void OnPeerLeft(string data)
    {
        SDKMessage msg = SDKMessage.Parse(data);

        // Same ids decoding as OnPeerJoined.
        List<string> ids = new List<string>();
        List<object> tokens = __Json.Deserialize(msg.tryGet("ids", "")) as List<object>;
        if (tokens != null)
        {
            for (int i = 0; i < tokens.Count; i++)
            {
                ids.Add(tokens[i].ToString());
            }
        }

        if (PlayGameAPI.GameDelegate.___OnPeerLeftDelegate != null)
        {
            PlayGameAPI.GameDelegate.___OnPeerLeftDelegate(msg.data, ids);
        }

        if (mListener != null)
            mListener.OnPeerLeft(msg.data, ids);
    }

    public void OnPeersDisconnected(string data)
    {
        SDKMessage msg = SDKMessage.Parse(data);

        // Same ids decoding as OnPeerJoined.
        List<string> ids = new List<string>();
        List<object> tokens = __Json.Deserialize(msg.tryGet("ids", "")) as List<object>;
        if (tokens != null)
        {
            for (int i = 0; i < tokens.Count; i++)
            {
                ids.Add(tokens[i].ToString());
            }
        }

        if (PlayGameAPI.GameDelegate.___OnPeersDisconnectedDelegate != null)
        {
            PlayGameAPI.GameDelegate.___OnPeersDisconnectedDelegate(msg.data, ids);
        }

        if (mListener != null)
            mListener.OnPeersDisconnected(msg.data, ids);
    }

    public void OnJoinedRoom(string data)
    {
        SDKMessage msg = SDKMessage.Parse(data);
        if (PlayGameAPI.GameDelegate.___OnJoinedRoomDelegate != null)
        {
            PlayGameAPI.GameDelegate.___OnJoinedRoomDelegate(msg.data);
        }

        if (mListener != null)
            mListener.OnJoinedRoom(msg.data);
    }

    public void OnError(string data)
    {
        SDKMessage msg = SDKMessage.Parse(data);
        if (PlayGameAPI.GameDelegate.___OnErrorDelegate != null)
        {
            PlayGameAPI.GameDelegate.___OnErrorDelegate(msg.data);
        }

        if (mListener != null)
            mListener.OnError(msg.data);
    }

    public void OnMessage(string data)
    {
        SDKMessage msg = SDKMessage.Parse(data);
        if (PlayGameAPI.GameDelegate.___OnMessageDelegate != null)
        {
            // Sender id and name come from the message's id and name fields, defaulting to "" when
            // absent, and the payload is msg.data.
            PlayGameAPI.GameDelegate.___OnMessageDelegate(msg.tryGet("id", ""), msg.tryGet("name", ""), msg.data);
        }

        if (mListener != null)
            mListener.OnMessage(msg.tryGet("id", ""), msg.tryGet("name", ""), msg.data);
    }

    public void OnGetPlayerId(string data)
    {
        SDKMessage msg = SDKMessage.Parse(data);
        // msg.data is itself JSON; playerId and displayName are read from it, and stay "" when it
        // is not an object or lacks the key.
        Dictionary<string, object> msgData = __Json.Deserialize(msg.data) as Dictionary<string, object>;
        string playerId = "";
        string playerName = "";
        if (msgData != null)
        {
            playerId = msgData.ContainsKey("playerId") ? msgData["playerId"].ToString() : "";
            playerName = msgData.ContainsKey("displayName") ? msgData["displayName"].ToString() : "";
        }

        if (PlayGameAPI.GlobalDelegate.___OnGetPlayerIdDelegate != null)
        {
            // PlayGameUserInfo.Parse runs separately for the delegate and for the listener, each
            // time on the same msg.data.
            PlayGameAPI.GlobalDelegate.___OnGetPlayerIdDelegate(playerId, playerName, PlayGameUserInfo.Parse(msg.data));
        }

        if (mGlobalListener != null)
            mGlobalListener.OnGetPlayerId(playerId, playerName, PlayGameUserInfo.Parse(msg.data));
    }

    public void OnInvitationReceived(string data)
    {
        SDKMessage msg = SDKMessage.Parse(data);
        if (PlayGameAPI.GlobalDelegate.___OnInvitationReceivedDelegate != null)
        {
            // The invitation id comes from the message's id field, defaulting to "".
            PlayGameAPI.GlobalDelegate.___OnInvitationReceivedDelegate(msg.tryGet("id", ""), msg.data);
        }

        if (mGlobalListener != null)
            mGlobalListener.OnInvitationReceived(msg.tryGet("id", ""), msg.data);
    }

    public void OnInvitationRemoved(string data)
    {
        SDKMessage msg = SDKMessage.Parse(data);
        if (PlayGameAPI.GlobalDelegate.___OnInvitationRemovedDelegate != null)
        {
            PlayGameAPI.GlobalDelegate.___OnInvitationRemovedDelegate(msg.data);
        }

        if (mGlobalListener != null)
            mGlobalListener.OnInvitationRemoved(msg.data);
    }

}
