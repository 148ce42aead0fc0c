/*
 * Wraps a Java ad SDK class for game promotions, interstitial and video ads, banners, native ads
 * and an app wall. The Java class is bound lazily: getJava calls Init while the field is null, so
 * callers need not call Init first. Most methods check Application.isEditor first and return a
 * fixed answer without touching Java. Methods that need an asynchronous result create a uniquely
 * named GameObject with a callback component, pass its name to Java, and destroy it once the first
 * result arrives. CheckIsAdReady queries readiness on the Android UI thread and routes the answer
 * back through UnitySendMessage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GSDKInternal;

internal class Push
{

    /// <summary>
    /// Stays null until the first getJava call on a device, and always stays null in the editor.
    /// </summary>
    private AndroidJavaClass _mJava;
    /// <summary>
    /// In the editor every call retries Init and still returns null. SendGamePromotionLog has no
    /// editor check and relies on this null return.
    /// </summary>
    private AndroidJavaClass getJava()
    {
        if (this._mJava == null)
        {
            Init();
        }
        return this._mJava;
    }

    internal void Init()
    {
        if (Application.isEditor)
        {
            return;
        }
        this._mJava = new AndroidJavaClass("com.games.gp.sdks.ad.AdSDKApi");
    }

    /// <summary>
    /// 获取推广的游戏数据
    /// </summary>
    /// <param name="isOnlyOne"></param>
    /// <param name="position"></param>
    /// <param name="_onGotDatas"></param>
    public void GetGamePromotionData(bool isOnlyOne, int position, System.Action<List<GameShowData>> _onGotDatas)
    {
        // Both the editor and a missing Java class answer with a null list rather than an empty
        // one, so callers must handle null.
        if (Application.isEditor)
        {
            if (_onGotDatas != null) _onGotDatas(null);
            return;
        }
        if (getJava() == null)
        {
            if (_onGotDatas != null) _onGotDatas(null);
            return;
        }

        // The Java side returns the data as a JSON string, which is parsed synchronously before
        // the callback runs.
        var jsonData = this.getJava().CallStatic<string>("GetPushDataJson", isOnlyOne, position);
        if (_onGotDatas != null) _onGotDatas(Parse(jsonData));
    }

    /// <summary>
    /// An empty string, or JSON that is not a list, yields null. Otherwise entries that are not
    /// objects, or that GameShowData.Parse rejects, are skipped, so the list can be shorter than
    /// the JSON array or empty.
    /// </summary>
    private List<GameShowData> Parse(string data)
    {
        if ("" == data)
        {
            return null;
        }
        var entries = __Json.Deserialize(data) as List<object>;
        if (entries == null)
        {
            return null;
        }

        List<GameShowData> list = new List<GameShowData>();
        for (int i = 0; i < entries.Count; i++)
        {
            if (!(entries[i] is Dictionary<string, object>))
            {
                continue;
            }
            var entry = entries[i] as Dictionary<string, object>;
            var game = GameShowData.Parse(entry);
            if (game == null)
            {
                continue;
            }
            list.Add(game);
        }
        return list;
    }

    /// <summary>
    /// 记录推广展示回馈
    /// </summary>
    /// <param name="position"></param>
    /// <param name="adId"></param>
    public void SendGamePromotionLog(int position, int adId)
    {
        if (getJava() == null) return;
        // The ad id is sent to Java as a decimal string, not as an int.
        this.getJava().CallStatic("SendGamePromotionLog", position, "" + adId);
    }

    /// <summary>
    /// 点击回馈
    /// </summary>
    /// <param name="data"></param>
    /// <param name="position"></param>
    public void CallPushEvent(GameShowData data, int position)
    {
        if (Application.isEditor)
        {
            return;
        }
        if (getJava() == null) return;
        // data must be non-null, because its id is read here.
        this.getJava().CallStatic("CallPushEvent", data.id, position);
    }

    public void SetIsVIP(bool isVIP)
    {
        if (Application.isEditor)
        {
            return;
        }
        if (getJava() == null) return;
        this.getJava().CallStatic("SetIsVip", isVIP);
    }

    internal void SetQUARORIOWallTipsFormatAndBaisicMoneyNum(string tipsFormat, int basicMoney)
    {

        if (Application.isEditor)
        {
            return;
        }
        if (getJava() == null) return;
        //第一个参数，是格式化后的文案
        //第二个参数，是乘算的因子
        this.getJava().CallStatic("setRewardTipTemplate", tipsFormat, basicMoney);
    }
    /// <summary>
    /// 展示推送
    /// </summary>
    /// <param name="position"></param>
    /// <param name="_callback"></param>
    internal void ShowAdAndVideo(int position, Action<bool, PushType, AdPlayResultCode, int> _callback)
    {
        Debug.LogError("ShowAdAndVideo>>>" + position);
        if (Application.isEditor)
        {
            if (_callback != null)
            {
                // The editor simulates success: a negative position reports PushType.AD, zero or
                // above reports Video, and the duration is 0. For example, -1 gives AD and 3 gives
                // Video.
                _callback(true, position < 0 ? PushType.AD : PushType.Video, AdPlayResultCode.成功, 0);
            }
            return;
        }

        if (getJava() == null) return;

        // Tick counts give each call its own object name, so overlapping requests each get their
        // own receiver.
        var callBackName = "" + System.DateTime.Now.Ticks;
        U3DAdResultCallback resultCB = new GameObject("AdCallback_" + callBackName).AddComponent<U3DAdResultCallback>();
        resultCB.OnResultEvt = delegate (bool result, PushType type, AdPlayResultCode reason, float time)
        {
            if (_callback != null)
            {
                // The play time is truncated toward zero, so 2.9 becomes 2. The receiver is
                // destroyed after its first result, and later messages sent to that name find no
                // object.
                _callback(result, type, reason, (int)time);
            }
            UnityEngine.Object.DestroyObject(resultCB.gameObject);
        };
        getJava().CallStatic("ShowWithCallbackName", position, resultCB.name);
    }

    /// <summary>
    /// 检查插屏广告是否有准备好
    /// </summary>
    /// <param name="position"></param>
    /// <param name="callback"></param>
    public void CheckIsInterstitialAdReady(int position, System.Action<bool> callback)
    {
        // The ad type goes to Java as its integer enum value.
        CheckIsAdReady(position, (int)PushType.AD, callback);
    }

    /// <summary>
    /// 检查视频广告是否有准备好
    /// </summary>
    public void CheckIsVideoAdReady(int position, System.Action<bool> callback)
    {
        CheckIsAdReady(position, (int)PushType.Video, callback);
    }

    /// <summary>
    /// 检查Banner广告是否有准备好
    /// </summary>
    public void CheckIsBannerAdReady(int position, System.Action<bool> callback)
    {
        // The type code is passed to Java as a literal, not through PushType.
        CheckIsAdReady(position, 2, callback);
    }


    /// <summary>
    /// 检查弹出量是否有准备好
    /// </summary>
    public void CheckIsPopBannerAdReady(int position, System.Action<bool> callback)
    {
        CheckIsAdReady(position, 5, callback);
    }

    /// <summary>
    /// 检查原生广告是否有准备好
    /// </summary>
    /// <param name="callback"></param>
    public void CheckIsNativeAdReady(System.Action<bool> callback)
    {
        // Position 0 is sent along with type code 6.
        CheckIsAdReady(0, 6, callback);
    }

    /// <summary>
    /// 检查广告是否准备好了
    /// </summary>
    private void CheckIsAdReady(int position, int adType, System.Action<bool> callback)
    {
        // With no callback there is nothing to report, so Java is not queried at all.
        if (callback == null) return;
        if (Application.isEditor)
        {
            callback(false);
        }
        else
        {
            if (getJava() == null)
            {
                callback(false);
                return;
            }

            // The using blocks release these Java references once the work is queued, not when the
            // answer arrives.
            using (var unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                // Each failure path still reports false, so the caller always hears back.
                if (unityPlayerClass == null) { callback(false); return; }
                using (var activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    if (activity == null) { callback(false); return; }

                    // The UI thread answers through UnitySendMessage, so the callback runs on Unity's main thread.
                    OnShareResult resultCB = new GameObject("AdReadyCallback_" + System.DateTime.Now.Ticks).AddComponent<OnShareResult>();
                    // The receiver removes its own GameObject after forwarding the first answer.
                    resultCB.callback = delegate (bool result)
                    {
                        callback(result);
                        UnityEngine.Object.DestroyObject(resultCB.gameObject);
                    };
                    // Unity object properties may be read only on the main thread, so the name is
                    // taken here and the UI-thread delegate uses only this string.
                    string callBackName = resultCB.name;
                    Action act = delegate ()
                    {
                        if (getJava() == null) return;
                        // The bool reaches OnResult as text, "True" or "False", because C# bool
                        // formatting is used.
                        bool result = getJava().CallStatic<bool>("isAdReady", position, adType);
                        using (var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                        {
                            player.CallStatic("UnitySendMessage", callBackName, "OnResult", "" + result);
                        }
                    };
                    // runOnUiThread only queues the delegate, so this method returns before the
                    // answer exists and the callback runs later on Unity's main thread.
                    activity.Call("runOnUiThread", new AndroidJavaRunnable(act));
                }
            }
        }
    }

    /// <summary>
    /// 显示Banner
    /// </summary>
    /// <param name="position"></param>
    public void ShowBanner(int position, Action<bool> _callback)
    {
        // In the editor the callback is never called.
        if (Application.isEditor)
        {
            return;
        }
        if (getJava() == null) return;

        // Every banner overload uses the same name prefix, and the tick count keeps the names
        // distinct.
        var callBackName = "" + System.DateTime.Now.Ticks;
        U3DAdResultCallback resultCB = new GameObject("BannerCallback_" + callBackName).AddComponent<U3DAdResultCallback>();
        resultCB.OnResultEvt = delegate (bool result, PushType type, AdPlayResultCode reason, float time)
        {
            if (_callback != null)
            {
                _callback(result);
            }
            UnityEngine.Object.DestroyObject(resultCB.gameObject);
        };

        getJava().CallStatic("ShowBanner", position, resultCB.name);
    }

    public void ShowBanner(int position, bool bottom, Action<bool> _callback)
    {
        if (Application.isEditor)
        {
            return;
        }
        if (getJava() == null) return;

        var callBackName = "" + System.DateTime.Now.Ticks;
        U3DAdResultCallback resultCB = new GameObject("BannerCallback_" + callBackName).AddComponent<U3DAdResultCallback>();
        resultCB.OnResultEvt = delegate (bool result, PushType type, AdPlayResultCode reason, float time)
        {
            if (_callback != null)
            {
                _callback(result);
            }
            UnityEngine.Object.DestroyObject(resultCB.gameObject);
        };

        // The bottom flag goes as an extra argument to the same Java method name used by the other
        // overload.
        getJava().CallStatic("ShowBanner", position, bottom, resultCB.name);
    }

    public void ShowPopBanner(int position, int width, int height, int xOffsetOfLeft, int yOffsetOfBottom, Action<bool> _callback)
    {
        // Sizes are checked before the editor check, so a zero or negative size reports false
        // everywhere, while valid sizes in the editor get no callback.
        if (width <= 0 || height <= 0)
        {
            Debug.LogError("ShowPopBanner需要长度和宽度都大于0");
            if (_callback != null) _callback(false);
            return;
        }
        if (Application.isEditor)
        {
            return;
        }

        if (getJava() == null) return;
        var callBackName = "" + System.DateTime.Now.Ticks;
        U3DAdResultCallback resultCB = new GameObject("BannerCallback_" + callBackName).AddComponent<U3DAdResultCallback>();
        resultCB.OnResultEvt = delegate (bool result, PushType type, AdPlayResultCode reason, float time)
        {
            if (_callback != null)
            {
                _callback(result);
            }
            UnityEngine.Object.DestroyObject(resultCB.gameObject);
        };
        // The Java argument order is position, width, height, left offset, bottom offset, then the
        // receiver's name.
        getJava().CallStatic("ShowBannerWithConfig", position, width, height, xOffsetOfLeft, yOffsetOfBottom, resultCB.name);
    }

    public bool hasAdType(PushType type)
    {
        if (Application.isEditor)
        {
            // The editor claims every ad type exists. On a device without the Java class the
            // answer is false.
            return true;
        }
        if (getJava() == null) return false;
        return this.getJava().CallStatic<bool>("hasAdType", (int)type);
    }

    public bool canPlayToday(int pos, PushType type)
    {
        if (Application.isEditor)
        {
            return true;
        }
        if (getJava() == null) return false;
        // Java reports whether the daily limit is reached, and the result is inverted into
        // can-play.
        bool islimit = this.getJava().CallStatic<bool>("isLimit", pos, (int)type);
        return !islimit;
    }

    public void ShowNative(int position, int x, int y, int height, Action<bool> _callback, int bgColor = 0)
    {
        if (Application.isEditor)
        {
            return;
        }
        if (getJava() == null) return;

        var callBackName = "" + System.DateTime.Now.Ticks;
        U3DAdResultCallback resultCB = new GameObject("NativeCallback_" + callBackName).AddComponent<U3DAdResultCallback>();
        resultCB.OnResultEvt = delegate (bool result, PushType type, AdPlayResultCode reason, float time)
        {
            if (_callback != null)
            {
                _callback(result);
            }
            UnityEngine.Object.DestroyObject(resultCB.gameObject);
        };
        // The Java argument order differs from the C# parameters: coordinates, height and colour
        // come first, and position comes after them.
        getJava().CallStatic("ShowNative", x, y, height, bgColor, position, resultCB.name);
    }

    public void HideNative()
    {
        if (Application.isEditor)
        {
            return;
        }
        if (getJava() == null) return;
        // The false flag addresses the regular banner. The pop banner methods pass true to the
        // same Java methods HideBanner, ResumeBanner and HasBannerShow.
        this.getJava().CallStatic("HideNative", false);
    }

    public void HideBanner()
    {
        if (Application.isEditor)
        {
            return;
        }
        if (getJava() == null) return;
        this.getJava().CallStatic("HideBanner", false);
    }


    /// <summary>
    /// 重新显示banner
    /// </summary>
    public void ResumeBanner()
    {
        if (Application.isEditor)
        {
            return;
        }
        if (getJava() == null) return;
        this.getJava().CallStatic("ResumeBanner", false);
    }

    public bool HasBannerShow()
    {
        if (Application.isEditor)
        {
            return false;
        }
        if (getJava() == null) return false;
        return this.getJava().CallStatic<bool>("HasBannerShow", false);
    }

    public void HidePopBanner()
    {
        if (Application.isEditor)
        {
            return;
        }
        if (getJava() == null) return;
        // true selects the pop banner for the shared HideBanner Java method.
        this.getJava().CallStatic("HideBanner", true);
    }


    /// <summary>
    /// 重新显示弹出量
    /// </summary>
    public void ResumePopBanner()
    {
        if (Application.isEditor)
        {
            return;
        }
        if (getJava() == null) return;
        this.getJava().CallStatic("ResumeBanner", true);
    }

    public bool HasPopBannerShow()
    {
        if (Application.isEditor)
        {
            return false;
        }
        if (getJava() == null) return false;
        return this.getJava().CallStatic<bool>("HasBannerShow", true);
    }

    public bool canShowMoreGame()
    {
        if (Application.isEditor)
        {
            return true;
        }
        if (getJava() == null) return false;
        // The Java methods for the app wall take no arguments.
        return this.getJava().CallStatic<bool>("canAppWallShow");

    }

    public void startMoreGame()
    {
        if (Application.isEditor)
        {
            return;
        }
        if (getJava() == null) return;
        this.getJava().CallStatic("showAppWall");

    }

    public string getVideoPosInfo()
    {
        if (Application.isEditor)
        {
            // Both the editor and a missing Java class answer with an empty string rather than
            // null.
            return "";
        }
        if (getJava() == null) return "";
        return this.getJava().CallStatic<string>("getVideoPosInfo");
    }
}
