using System;
using UnityEngine;

/// <summary>
/// Receives the phone's purchase result, a JSON message with "goodsId" (and "message" on failure),
/// and raises the event that Payment set for the order.
/// </summary>
public class U3DPayCallback : MonoBehaviour
{
    public Action<string> OnSuccessEvt;
    public Action<string, string> OnFailEvt;

    void OnPaySuccess(string data)
    {
        SDKMessage msg = SDKMessage.Parse(data);
        if (OnSuccessEvt != null) OnSuccessEvt(msg.tryGet("goodsId", ""));
    }

    void OnPayFail(string data)
    {
        SDKMessage msg = SDKMessage.Parse(data);
        if (OnFailEvt != null) OnFailEvt(msg.tryGet("goodsId", ""), msg.tryGet("message", ""));
    }
}
