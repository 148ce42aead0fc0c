/*
 * Static delegate fields through which a game hears the phone's multiplayer and player events.
 * Because they are static, each field holds one handler chain for the whole app: assigning
 * replaces what was set, += adds to it, and a field never set stays null.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Delegates a game sets to hear the phone's multiplayer events; OnPlayGameSDKCallback calls each
/// before the listener.
/// </summary>
public static class PlayGameAPI
{
    /// <summary>
    /// Room and match events. Some hand nothing, some a single string, and some a string together
    /// with a List&lt;string&gt;.
    /// </summary>
    public static class GameDelegate
    {
        public static Action ___OnNoLoginDelegate;
        public static Action ___OnInRoomErrorDelegate;
        public static Action<string> ___OnRoomCreatedDelegate;
        public static Action<string, List<string>> ___OnPeerJoinedDelegate;
        public static Action<string> ___OnRoomConnectingDelegate;
        public static Action<string> ___OnConnectedToRoomDelegate;
        public static Action<string, List<string>> ___OnPeersConnectedDelegate;
        public static Action<string> ___OnRoomConnectedDelegate;
        public static Action ___OnGameStartDelegate;
        public static Action<string> ___OnLeftRoomDelegate;
        public static Action<string> ___OnDisconnectedFromRoomDelegate;
        public static Action<string, List<string>> ___OnPeerLeftDelegate;
        public static Action<string, List<string>> ___OnPeersDisconnectedDelegate;
        public static Action<string> ___OnJoinedRoomDelegate;
        public static Action<string> ___OnErrorDelegate;
        public static Action<string, string, string> ___OnMessageDelegate;
    }

    /// <summary>
    /// Events not tied to a room; the first of them also hands over a PlayGameUserInfo.
    /// </summary>
    public static class GlobalDelegate
    {
        public static Action<string, string, PlayGameUserInfo> ___OnGetPlayerIdDelegate;
        public static Action<string, string> ___OnInvitationReceivedDelegate;
        public static Action<string> ___OnInvitationRemovedDelegate;
    }
}
