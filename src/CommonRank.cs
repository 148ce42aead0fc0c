/*
 * Sends score updates and leaderboard queries and turns their JSON replies into typed values.
 * SetRanks and GetRanks follow the same three routes as the PVP requests: a ServerTest form post
 * in the editor, an immediate empty reply when no server or Java class is available, and a static
 * RankAPI call on a device. The SetRanks reply is reduced to two scores plus the raw text.
 * GetRanks builds a CommonRankData from CommonRankItem rows filled by Parse. Missing or malformed
 * parts of a reply become default values instead of stopping the callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;

public class CommonRank : MonoBehaviour
{
    private static CommonRank _instance;

    /// <summary>
    /// Same lookup as CommonPVPRank.Instance; both classes search for SDKLinkUI, so both end up as
    /// separate components on that object.
    /// </summary>
    public static CommonRank Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<CommonRank>();
            }

            if (_instance == null)
            {
                GameObject ui = GameObject.Find("SDKLinkUI");

                if (ui == null)
                {
                    Debug.LogError("你的场景中必须要有一个SDKLinkUI对象");
                    _instance = new CommonRank();
                }
                else
                {
                    _instance = ui.AddComponent<CommonRank>();
                }
            }

            return _instance;
        }
    }

    AndroidJavaClass mJavaClass = null;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);

        if (Application.isEditor) return;

        // Binds the same Java RankAPI class as CommonPVPRank, each component holding its own
        // handle.
        mJavaClass = new AndroidJavaClass("com.games.gp.sdks.account.rank.RankAPI");
    }

    /// <summary>
    /// Single slot: the callback of the latest SetRanks call receives the next reply.
    /// </summary>
    Action<float, float, string> mSetRanksCallback;
    /// <summary>
    /// 修改分数
    /// </summary>
    public void SetRanks(string rank_type, float score, string blackExtRulesJson, Action<float, float, string> callback)
    {
        // -1 stands for no extra score, the same value the reply parser uses for a missing score.
        SetRanks(rank_type, score, -1f, blackExtRulesJson, callback);
    }

    /// <summary>
    /// 修改分数
    /// </summary>
    public void SetRanks(string rank_type, float score, float score_ext, string blackExtRulesJson, Action<float, float, string> callback)
    {
        mSetRanksCallback = callback;

        if (Application.isEditor)
        {
            if (ServerTest.Instance != null)
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                data["rank_type"] = rank_type;
                data["black_ext_rules"] = blackExtRulesJson;
                // Scores travel as text in the editor and as floats to setRanksT on a device; the
                // rules JSON is passed as given.
                data["score"] = score.ToString();
                data["score_ext"] = score_ext.ToString();
                StartCoroutine(
                ServerTest.Instance.getFromServer(
                    "ranks/setRanks", data, OnSetRanksCallback
                    )
                );
            }
            else
            {
                OnSetRanksCallback("");
            }

            return;
        }

        if (mJavaClass == null)
        {
            OnSetRanksCallback("");
            return;
        }
        mJavaClass.CallStatic("setRanksT", rank_type, score, score_ext, blackExtRulesJson, "OnSetRanksCallback");
    }

    void OnSetRanksCallback(string data)
    {
        // With no callback the reply is not even parsed.
        if (mSetRanksCallback == null) return;

        float score = -1f;
        float score_ext = -1f;
        // do/while(false) serves as a breakable block: any missing layer stops parsing and leaves
        // the -1 defaults. For example {"data":{"score":120}} gives (120, -1, data), and an empty
        // reply gives (-1, -1, "").
        do {
            if (string.IsNullOrEmpty(data)) break;
            Dictionary<string, object> jsonObj = __Json.Deserialize(data) as Dictionary<string, object>;
            if (jsonObj == null) break;
            if (!jsonObj.ContainsKey("data")) break;

            Dictionary<string, object> subObj = jsonObj["data"] as Dictionary<string, object>;
            if (subObj == null) break;
            if (subObj.ContainsKey("score"))
            {
                score = float.Parse(subObj["score"].ToString());
            }
            if (subObj.ContainsKey("score_ext"))
            {
                score_ext = float.Parse(subObj["score_ext"].ToString());
            }
        } while (false);

        // The raw reply always goes along as the third argument, so callers can read fields not
        // extracted here.
        mSetRanksCallback(score, score_ext, data);
    }


    Action<CommonRankData> mGetRanksCallback;
    /// <summary>
    /// 获取玩家排名
    /// </summary>
    public void GetRanks(string rank_type, int limit, string blackExtRulesJson, Action<CommonRankData> callback)
    {
        mGetRanksCallback = callback;

        if (Application.isEditor)
        {
            if (ServerTest.Instance != null)
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                data["rank_type"] = rank_type;
                data["black_ext_rules"] = blackExtRulesJson;
                // limit is sent as text in the editor and as an int on a device.
                data["limit"] = limit.ToString();
                StartCoroutine(
                ServerTest.Instance.getFromServer(
                    "ranks/getRanks", data, OnGetRanksCallback
                    )
                );
            }
            else
            {
                OnGetRanksCallback("");
            }

            return;
        }

        if (mJavaClass == null)
        {
            OnGetRanksCallback("");
            return;
        }
        mJavaClass.CallStatic("getRanksT", rank_type, limit, blackExtRulesJson, "OnGetRanksCallback");
    }

    void OnGetRanksCallback(string data)
    {
        if (mGetRanksCallback == null) return;
        // A set callback receives a CommonRankData even for an empty reply.
        mGetRanksCallback(ParseCommonRankData(data));
    }

    private CommonRankData ParseCommonRankData(string data)
    {
        CommonRankData retVal = new CommonRankData();
        // The raw text is stored first, so it is present even when parsing stops partway.
        retVal.data = data;
        try
        {
            do
            {

            if (string.IsNullOrEmpty(data)) break;
            Dictionary<string, object> jsonObj = __Json.Deserialize(data) as Dictionary<string, object>;
            if (jsonObj == null) break;

            // myRank stays null unless the reply holds a myRank object.
            Dictionary<string, object> subObjMyRank = jsonObj.ContainsKey("myRank") ? jsonObj["myRank"] as Dictionary<string, object> : null;
            if (subObjMyRank != null)
            {
                retVal.myRank = new CommonRankItem();
                retVal.myRank.Parse(subObjMyRank);
            }

            // data must be a JSON array; entries that are not objects are skipped, so ranks can be
            // shorter than the array.
            List<object> subObjRanks = jsonObj.ContainsKey("data") ? jsonObj["data"] as List<object> : null;
            if (subObjRanks != null)
            {
                for (int i = 0; i < subObjRanks.Count; i++)
                {
                    Dictionary<string, object> subObjRank = subObjRanks[i] as Dictionary<string, object>;
                    if (subObjRank == null) continue;
                    CommonRankItem item = new CommonRankItem();
                    item.Parse(subObjRank);
                    retVal.ranks.Add(item);
                }
            }
            } while (false);
        }
        catch (Exception ex)
        {
            // Any exception is logged and whatever was filled before it is returned.
            if (ex.Message != null) Debug.LogError(ex.Message);
        }
        return retVal;
    }
}

public class CommonRankItem
{
    public string uid;
    public string nickname;
    public int rankNum;
    public float score;
    public float scoreExt; // 关卡数

    /// <summary>
    /// Missing or null keys give "" for text and -1 for numbers.
    /// </summary>
    public void Parse(Dictionary<string,object> json)
    {
        if (json == null) return;

        object oUid = json.ContainsKey("uid") ? json["uid"] : null;
        if (oUid == null) { uid = ""; } else { uid = oUid.ToString(); }

        object oNickname = json.ContainsKey("nickname") ? json["nickname"] : null;
        if (oNickname == null) { nickname = ""; } else { nickname = oNickname.ToString(); }

        object oRank = json.ContainsKey("rank") ? json["rank"] : null;
        // A present value that fails to parse leaves 0 rather than -1, since TryParse writes 0 on
        // failure; e.g. rank "3" gives 3, rank "x" gives 0, no rank gives -1.
        if (oRank == null) { rankNum = -1; } else { int.TryParse(oRank.ToString(), out rankNum); }

        object oScore = json.ContainsKey("score") ? json["score"] : null;
        if (oScore == null) { score = -1f; } else { float.TryParse(oScore.ToString(), out score); }

        object oScoreExt = json.ContainsKey("score_ext") ? json["score_ext"] : null;
        if (oScoreExt == null) { scoreExt = -1f; } else { float.TryParse(oScoreExt.ToString(), out scoreExt); }
    }

    /// <summary>
    /// Multi-line debug text with one labelled line per field: user ID, nickname, rank, score, and
    /// the extra score.
    /// </summary>
    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("用户ID => " + this.uid);
        sb.AppendLine();
        sb.Append("昵称 => " + this.nickname);
        sb.AppendLine();
        sb.Append("名次 => " + this.rankNum);
        sb.AppendLine();
        sb.Append("分数 => " + this.score);
        sb.AppendLine();
        sb.Append("其他 => " + this.scoreExt);
        sb.AppendLine();

        return sb.ToString();
    }
}

public class CommonRankData
{
    /// <summary>
    /// Stays null unless the reply held a myRank object; ranks starts as an empty list and stays
    /// empty when the reply holds no rows.
    /// </summary>
    public CommonRankItem myRank;
    public string data;
    public List<CommonRankItem> ranks = new List<CommonRankItem>();
}
