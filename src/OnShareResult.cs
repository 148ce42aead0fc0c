using System;
using UnityEngine;

/// <summary>
/// Hands on whether the phone's reply, sent to "OnResult", reads true.
/// </summary>
public class OnShareResult : MonoBehaviour
{
    public Action<bool> callback;

    void OnResult(string data)
    {
        if (callback != null) callback(string.Equals(data, "true", StringComparison.OrdinalIgnoreCase));
    }
}
