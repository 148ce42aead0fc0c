using UnityEngine;
using GSDKInternal;

/// <summary>
/// The SDK's start. Init creates its parts and the objects the phone answers to, and keeps them
/// here, where the game reaches every job.
/// </summary>
public static class JALDELIX
{
    public static SDKCallback mInf;
    public static User user;
    internal static Payment pay;
    internal static Push push;
    internal static Analystics analystics;
    internal static _Log log;
    public static OnPlayGameSDKCallback playGame;

    /// <summary>
    /// Needs a U3DPayConfig in the scene; a null callback gets the DefaultSDKCallback.
    /// </summary>
    public static void Init(SDKCallback inf)
    {
        mInf = inf != null ? inf : new DefaultSDKCallback();
        analystics = new Analystics();
        analystics.Init();
        log = new _Log();
        user = new User();
        user.Init();
        pay = new Payment();
        pay.Init();
        push = new Push();
        push.Init();
        playGame = new GameObject("OnPlayGameSDKCallback").AddComponent<OnPlayGameSDKCallback>();
    }

    internal static void CallPushEvent(GameShowData data, int position)
    {
        push.CallPushEvent(data, position);
    }
}
