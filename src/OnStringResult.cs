using System;
using UnityEngine;

/// <summary>
/// Hands the phone's reply text, sent to "OnResult", on to callback.
/// </summary>
public class OnStringResult : MonoBehaviour
{
    public Action<string> callback;

    void OnResult(string data)
    {
        if (callback != null) callback(data);
    }
}
