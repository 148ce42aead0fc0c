using System;
using UnityEngine;

/// <summary>
/// The scene object "SDKLinkUI" that the phone's rank replies are sent to; CommonRank and
/// CommonPVPRank live on it too.
/// </summary>
public class SDKLinkUI : MonoBehaviour
{
    public static SDKLinkUI Instance;

    internal Action<string> uploadRankCB;
    internal Action<string> getRanksDataCB;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void OnUploadRankScoreResultReceiver(string data)
    {
        if (uploadRankCB != null) uploadRankCB(data);
    }

    void OnGetRankDataResultReceiver(string data)
    {
        if (getRanksDataCB != null) getRanksDataCB(data);
    }
}
