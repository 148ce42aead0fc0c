/*
 * Wraps PVP archive and ranking requests in one component that persists across scenes and is
 * reached through Instance. Each public request first stores its callback, then takes one of three
 * routes. In the editor it posts form fields to a ServerTest path. With no test server, or on a
 * device without the Java class, it answers at once with an empty or minimal reply. Otherwise it
 * calls a static method on the Java RankAPI class. Replies pass through a private receiver method
 * that forwards the string to the stored callback, and getCommonPVPData instead keys its callbacks
 * by action and routes each reply by its actionCode field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CommonPVPRank : MonoBehaviour
{
    private static CommonPVPRank _instance;

    /// <summary>
    /// Looks first for any CommonPVPRank already in the scene, then attaches one to the object
    /// named SDKLinkUI; the result is cached in _instance so later reads skip both searches.
    /// </summary>
    public static CommonPVPRank Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<CommonPVPRank>();
            }

            if (_instance == null)
            {
                GameObject ui = GameObject.Find("SDKLinkUI");

                if (ui == null)
                {
                    Debug.LogError("你的场景中必须要有一个SDKLinkUI对象");
                    _instance = new CommonPVPRank();
                }
                else
                {
                    // AddComponent on an active object runs Awake right away, which is where the
                    // Java class gets bound.
                    _instance = ui.AddComponent<CommonPVPRank>();
                }
            }

            return _instance;
        }
    }

    /// <summary>
    /// Handle to the Java RankAPI class; stays null in the editor, and every request checks it
    /// before calling into Java.
    /// </summary>
    AndroidJavaClass mJavaClass = null;

    void Awake()
    {
        // Keeps the host object, and this component with it, alive across scene loads, so a reply
        // arriving after a scene change still finds this component and its stored callbacks.
        DontDestroyOnLoad(gameObject);

        // The Java class is only bound outside the editor; editor requests go to ServerTest
        // instead.
        if (Application.isEditor) return;

        mJavaClass = new AndroidJavaClass("com.games.gp.sdks.account.rank.RankAPI");
    }

    #region CommonPVP

    /// <summary>
    /// Holds only the latest caller's callback: a second SetPvpArchive before the first reply
    /// replaces it, and both replies then go to the second callback.
    /// </summary>
    Action<string> mSetPvpArchiveCallback;
    /// <summary>
    /// 存储竞技数据
    /// </summary>
    public void SetPvpArchive(string jsonData, Action<string> callback)
    {
        mSetPvpArchiveCallback = callback;

        // Editor route: the JSON travels as the single form field data to commonpvp/setArchive,
        // and the reply string goes through OnSetPvpArchiveCallback just as a device reply would.
        if (Application.isEditor)
        {
            if (ServerTest.Instance != null)
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                data["data"] = jsonData;
                StartCoroutine(
                ServerTest.Instance.getFromServer(
                    "commonpvp/setArchive", data, OnSetPvpArchiveCallback
                    )
                );
            }
            else
            {
                // No test server: the callback still fires, with an empty string, so the caller
                // hears back even with nothing to talk to.
                OnSetPvpArchiveCallback("");
            }

            return;
        }

        // A device with no bound Java class gets the same immediate empty reply.
        if (mJavaClass == null)
        {
            OnSetPvpArchiveCallback("");
            return;
        }
        // The last argument is kept equal to the name of the receiver method below, so renaming
        // that method means changing this string too.
        mJavaClass.CallStatic("setPvpArchiveT", jsonData, "OnSetPvpArchiveCallback");
    }

    void OnSetPvpArchiveCallback(string data)
    {
        // A null callback is allowed; the reply is then dropped.
        if (mSetPvpArchiveCallback == null) return;
        mSetPvpArchiveCallback(data);
    }


    Action<string> mGetPvpArchiveCallback;
    /// <summary>
    /// 获取竞技数据
    /// </summary>
    public void GetPvpArchive(string rank_type, Action<string> callback)
    {
        // Same routes and single-slot callback as SetPvpArchive, sending the rank type as the
        // field type to commonpvp/getArchive or getPvpArchiveT.
        mGetPvpArchiveCallback = callback;

        if (Application.isEditor)
        {
            if (ServerTest.Instance != null)
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                data["type"] = rank_type;
                StartCoroutine(
                ServerTest.Instance.getFromServer(
                    "commonpvp/getArchive", data, OnGetPvpArchiveCallback
                    )
                );
            }
            else
            {
                OnGetPvpArchiveCallback("");
            }

            return;
        }

        if (mJavaClass == null)
        {
            OnGetPvpArchiveCallback("");
            return;
        }
        mJavaClass.CallStatic("getPvpArchiveT", rank_type, "OnGetPvpArchiveCallback");
    }

    void OnGetPvpArchiveCallback(string data)
    {
        if (mGetPvpArchiveCallback == null) return;
        mGetPvpArchiveCallback(data);
    }

    #endregion CommonPVP

    #region PVP

    Action<string> mGetPvpRankCallback;
    /// <summary>
    /// 获取玩家排名
    /// </summary>
    public void GetPvpRank(
        string rank_type, 
        int startRank, 
        int endRank, 
        bool getOldRank, 
        Action<string> callback
    )
    {
        mGetPvpRankCallback = callback;

        // In the editor the ranks go as decimal text and getOldRank as "1" or "0"; for example
        // startRank 1, endRank 50, getOldRank true gives startR=1, endR=50, old=1.
        if (Application.isEditor)
        {
            if (ServerTest.Instance != null)
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                data["startR"] = startRank + "";
                data["endR"] = endRank + "";
                data["type"] = rank_type;
                data["old"] = getOldRank ? "1" : "0";
                StartCoroutine(
                ServerTest.Instance.getFromServer(
                    "commonpvp/getRank", data, OnGetPvpRankCallback
                    )
                );
            }
            else
            {
                OnGetPvpRankCallback("");
            }

            return;
        }

        if (mJavaClass == null)
        {
            OnGetPvpRankCallback("");
            return;
        }
        // On a device the values reach Java typed (string, two ints, bool) rather than as text.
        mJavaClass.CallStatic(
            "getPvpRankT", rank_type, startRank, endRank, getOldRank, "OnGetPvpRankCallback"
        );
    }

    void OnGetPvpRankCallback(string data)
    {
        if (mGetPvpRankCallback == null) return;
        mGetPvpRankCallback(data);
    }


    Action<string> mSetPvpRankCallback;
    /// <summary>
    /// 修改分数
    /// </summary>
    public void SetPvpRank(string rank_type, float scoreChange, Action<string> callback)
    {
        mSetPvpRankCallback = callback;

        // The score change travels as text in the value field in the editor, but as a float to
        // setPvpRankT on a device.
        if (Application.isEditor)
        {
            if (ServerTest.Instance != null)
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                data["value"] = scoreChange + "";
                data["type"] = rank_type;
                StartCoroutine(
                ServerTest.Instance.getFromServer(
                    "commonpvp/setRank", data, OnSetPvpRankCallback
                    )
                );
            }
            else
            {
                OnSetPvpRankCallback("");
            }

            return;
        }

        if (mJavaClass == null)
        {
            OnSetPvpRankCallback("");
            return;
        }
        mJavaClass.CallStatic("setPvpRankT", rank_type, scoreChange, "OnSetPvpRankCallback");
    }

    void OnSetPvpRankCallback(string data)
    {
        if (mSetPvpRankCallback == null) return;
        mSetPvpRankCallback(data);
    }


    Action<string> mGetPvpRivalCallback;
    /// <summary>
    /// 获取竞争对手
    /// </summary>
    public void GetPvpRival(string rank_type, string fuid, Action<string> callback)
    {
        // Same pattern: the latest callback wins, and fuid plus the rank type go to
        // commonpvp/getRival in the editor or getPvpRivalT on a device.
        mGetPvpRivalCallback = callback;

        if (Application.isEditor)
        {
            if (ServerTest.Instance != null)
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                data["fuid"] = fuid;
                data["type"] = rank_type;
                StartCoroutine(
                ServerTest.Instance.getFromServer(
                    "commonpvp/getRival", data, OnGetPvpRivalCallback
                    )
                );
            }
            else
            {
                OnGetPvpRivalCallback("");
            }

            return;
        }

        if (mJavaClass == null)
        {
            OnGetPvpRivalCallback("");
            return;
        }
        mJavaClass.CallStatic("getPvpRivalT", rank_type, fuid, "OnGetPvpRivalCallback");
    }

    void OnGetPvpRivalCallback(string data)
    {
        if (mGetPvpRivalCallback == null) return;
        mGetPvpRivalCallback(data);
    }


    Action<string> mGetPvpNearUsersCallback;
    /// <summary>
    /// 获取附近用户列表
    /// </summary>
    public void GetPvpUserList(string rank_type, float score, Action<string> callback)
    {
        mGetPvpNearUsersCallback = callback;

        // Users are looked up around a given score: the score goes as the value field in the
        // editor and as a float to getPvpNearUsersT on a device.
        if (Application.isEditor)
        {
            if (ServerTest.Instance != null)
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                data["value"] = score + "";
                data["type"] = rank_type;
                StartCoroutine(
                ServerTest.Instance.getFromServer(
                    "commonpvp/getNearUsers", data, OnGetPvpNearUsersCallback
                    )
                );
            }
            else
            {
                OnGetPvpNearUsersCallback("");
            }

            return;
        }

        if (mJavaClass == null)
        {
            OnGetPvpNearUsersCallback("");
            return;
        }
        mJavaClass.CallStatic("getPvpNearUsersT", rank_type, score, "OnGetPvpNearUsersCallback");
    }

    void OnGetPvpNearUsersCallback(string data)
    {
        if (mGetPvpNearUsersCallback == null) return;
        mGetPvpNearUsersCallback(data);
    }


    Action<string> mGetCommonPVPDataCallback;

    /// <summary>
    /// One callback per action string; a repeated action replaces the earlier callback, and entries
    /// are never removed, so a callback stays reachable for any later reply carrying its action.
    /// </summary>
    Dictionary<string, Action<string>> getCommonPVPDataCallbacks = new Dictionary<string, Action<string>>();

    public void getCommonPVPData(
        string action,
        Dictionary<string, string> param,
        Action<string> callback
    )
    {
        getCommonPVPDataCallbacks[action] = callback;

        // Without param the JSON stays empty; otherwise the string dictionary is serialized, e.g.
        // {"page":"2"} becomes a JSON object holding that one pair.
        string json = "";
        if (param != null) {
            json = __Json.Serialize(param);
        } 

        if (Application.isEditor)
        {
            if (ServerTest.Instance != null)
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                data["action"] = action;
                data["param"] = json;
                StartCoroutine(
                ServerTest.Instance.getFromServer(
                    "commonpvp/commonInterface", data, _ret => {
                        // The server reply is reparsed so actionCode can be added; a reply that is
                        // not a JSON object is replaced by an empty one, so the dispatcher still
                        // receives at least the actionCode.
                        Dictionary<string, object> dic = __Json.Deserialize(_ret) as Dictionary<string, object> ?? new Dictionary<string, object>();
                        dic["actionCode"] = action;
                        OnGetCommonPVPDataCallback(__Json.Serialize(dic));
                    }
                    )
                );
            }
            else
            {
                // Without a test server the reply holds only actionCode, which is enough for the
                // dispatcher to find the callback.
                Dictionary<string, string> reply = new Dictionary<string, string>();
                reply["actionCode"] = action;
                OnGetCommonPVPDataCallback(__Json.Serialize(reply));
            }

            return;
        }

        if (mJavaClass == null)
        {
            // As in the editor without a test server, a reply holding only actionCode reaches the callback.
            OnGetCommonPVPDataCallback(__Json.Serialize(new Dictionary<string, string> { { "actionCode", action } }));
            return;
        }
        // On a device the Java side gets the action and the serialized parameters; dispatch below
        // depends on its reply carrying an actionCode field.
        mJavaClass.CallStatic("getCommonDataT", action, json, "OnGetCommonPVPDataCallback");
    }

    void OnGetCommonPVPDataCallback(string data)
    {
        // Empty strings and replies that are not JSON objects are dropped without calling
        // anything.
        if (string.IsNullOrEmpty(data)) return;

        Dictionary<string , object> dic = __Json.Deserialize(data) as Dictionary<string, object>;
        if (dic == null) return;

        // actionCode picks which stored callback runs, and that callback receives the full JSON
        // string, actionCode included; for example a reply {"x":1} to action "a" arrives as
        // {"x":1,"actionCode":"a"}.
        string action = dic["actionCode"].ToString();
        if (string.IsNullOrEmpty(action)) return;

        // An action with no registered callback, or one registered as null, drops the reply.
        Action<string> callback = getCommonPVPDataCallbacks.ContainsKey(action) ? getCommonPVPDataCallbacks[action] : null;
        if (callback == null) return;
        callback(data);
    }

    #endregion PVP
}
