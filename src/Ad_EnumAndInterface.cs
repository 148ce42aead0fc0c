using UnityEngine;

// 广告类型
public enum PushType {
    AD,
    Video,
    /// <summary>
    /// QUARORIOWall is pinned to 3, so the value 2 has no member, and a raw 2 cast to PushType
    /// names nothing.
    /// </summary>
    QUARORIOWall = 3
}

public enum AdPlayResultCode  // 广告播放结果，成功或失败及失败原因
{
    /// <summary>
    /// Numeric values are fixed from 0 to 7, so code comparing raw result codes stays valid only if
    /// these numbers are kept.
    /// </summary>
    成功 = 0,
    VIP跳过 = 1,
    CD = 2,
    上限 = 3,
    其他广告播放中 = 4,
    无数据 = 5,
    跳过 = 6,
    未知 = 7,
};

/// <summary>
/// Members carry implicit values 0 to 6 by declaration order, so reordering or inserting one
/// changes how a provideType number maps to a kind.
/// </summary>
public enum GRewardType  //服务器发下的奖励信息中provideType字段对应的类型
{
    添加物品,
    升级物品,
    解锁到指定关卡,
    解锁后面关卡,
    开启全关卡,
    消耗物品,
    类型未知
};
