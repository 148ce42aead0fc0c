using System.Collections.Generic;
using UnityEngine;

//Global监听器：用于在game外部对sdk事件进行监听
public interface OnPlayGameGlobalListener
{
    //玩家信息刷新
    void OnGetPlayerId(string playerId, string playerName , PlayGameUserInfo fullData);

    //收到邀请
    void OnInvitationReceived(string invitorId, string invitorName);

    //属性面板通知玩家id列表
    void OnInvitationRemoved(string playerId);

}

// 普通监听器：用于在game内部对sdk事件进行监听
public interface OnPlayGameListener
{
    //玩家未登陆
    void OnNoLogin();

    //在房间里出错
    void OnInRoomError();


    //--------------------房主独享-------------
    //房间创建成功
    void OnRoomCreated(string roomId);

    //有玩家接受邀请并加入房间
    void OnPeerJoined(string roomId, List<string> peerIds);

    //--------------------房主客人都会收到----------
    //开始连接：房间创建成功后, 主动加入房间后
    //接受别人发的邀请，被动加入房间后 
    void OnRoomConnecting(string roomId);

    //已经建立连接
    void OnConnectedToRoom(string roomId);


    //玩家准备好连接
    void OnPeersConnected(string roomId, List<string> peerIds);

    //所有玩家准备好连接
    void OnRoomConnected(string roomId);
    //--------------------房主客人都会收到----------

    //开始游戏
    void OnGameStart();


    //--------------------一定是客人收到----------
    //自己已退出房间，可能为主动退出，也可能被房主踢出
    void OnLeftRoom(string roomId);
    
    //--------------------一定是客人收到----------


    //任何人已退出房间，可能为主动退出，也可能被房主踢出
    void OnDisconnectedFromRoom(string roomId);

    //有玩家退出房间，prssId表示已退出的玩家
    void OnPeerLeft(string roomId, List<string> peerIds);

    //玩家不再连接peerID存在则表示客户端已连接,不存在则表示掉线了
    //该方法与onPeerLeft方法不同的是，onPeerLeft是表示该玩家已经退出房间，而该方法是表示别的玩家知道他掉线了，但是原数据还在
    void OnPeersDisconnected(string roomId, List<string> peerIds);

    //加入房间
    void OnJoinedRoom(string roomId);

    //错误回调
    void OnError(string message);

    //消息
    void OnMessage(string playerId, string playerName, string message);
}
