using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Receives the phone's ad result, JSON with "result" (bool), "type" (PushType number), "reason"
/// (AdPlayResultCode number) and "time", and raises OnResultEvt.
/// </summary>
public class U3DAdResultCallback : MonoBehaviour
{
    public Action<bool, PushType, AdPlayResultCode, float> OnResultEvt;

    void OnAdResult(string data)
    {
        SDKMessage msg = SDKMessage.Parse(data);
        bool result;
        int type, reason;
        float time;
        bool.TryParse(msg.tryGet("result", "false"), out result);
        int.TryParse(msg.tryGet("type", "0"), out type);
        int.TryParse(msg.tryGet("reason", "" + (int)AdPlayResultCode.未知), out reason);
        float.TryParse(msg.tryGet("time", "0"), NumberStyles.Float, CultureInfo.InvariantCulture, out time);
        if (OnResultEvt != null) OnResultEvt(result, (PushType)type, (AdPlayResultCode)reason, time);
    }
}
