using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every member must be implemented, including ShowTips, which for ad-only use can be left with an
/// empty body.
/// </summary>
public interface SDKCallback
{
    //收到邮箱消息数发生变化
    void OnMailCountChanged(int count); 

    /// <summary>
    /// GMG通知游戏使用哪个UI布局模式.2.0SDK时使用
    /// </summary>
    /// <param name="modeId">布局编号:10是老模式，11是新模式</param>
    void UseUIMode(int modeId); //SDK内部的通知

    /// <summary>
    /// 实现回调方法.收到服务器发下的奖励时调用
    /// </summary>
    /// <param name="data">data是服务器放的文字说明,根据文字内容判断提示什么信息</param>
    /// <param name="items">items代表的奖励内容,4个int表示1个item 第一个int表示物品类型id  第二个int表示物品对应的id 第三个int表示物品数量 第四个int表示物品增加还是减少或者几级物品</param>
    void OnGotServerData(string data, List<GRewardItem> items); 

    /// <summary>
    /// 当GMG的SDK要获取玩家数据时候调用
    /// </summary>
    /// <returns>游戏通过JSON返回的玩家数据(用于反作弊</returns>
    string GetUserData();


    /// <summary>
    /// 当GMG的SDK通知游戏跳转到某页面时候调用，data为跳转的页面信息
    /// </summary>
    /// <param name="data">将有用信息组成JSON格式，并在游戏内部进行解析，根据类型进行相应的跳转</param>
    void JumpPage(string data); 


    /// <summary>
    /// 当SDK需要获取当前用户在所有关卡中达到的最高分数时调用该方法
    /// </summary>
    /// <returns>用户在所有关卡中达到的最高分数</returns>
    int GetMaxScore();


    /// <summary>
    /// 当SDK需要获取当前用户在游戏模式下最高关卡或者当前关卡时被调用
    /// </summary>
    /// <param name="isMax">true返回最高关卡 false返回当前关卡</param>
    /// <returns>最高关卡或者当前关卡</returns>
    int GetGameLevel(bool isMax);

    /// <summary>
    /// 当其他物品全部飞到一个物品上，服务器需要提示用户升级该物品.
    /// 广告部门不需要实现该方法
    /// </summary> 
    /// <param name="tip">服务器创建的提示信息 例如 “切西瓜升级”</param>
    void ShowTips(string tip); 
}

/// <summary>
/// Values are explicit and skip 4 and 9, so a log category is stored by its number, and the gaps
/// must not be filled by renumbering.
/// </summary>
internal enum _LogType
{
    死亡日志 = 1,
    消费日志 = 2,
    计费日志 = 3,
    产出日志 = 5,
    临时日志 = 6,
    点击日志 = 7,
    页面跳转日志 = 8,
    界面展示日志 = 10,
}
