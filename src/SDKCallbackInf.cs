using UnityEngine;

/// <summary>
/// The object "JavaCallback11" that the phone's notices are sent to, each to the method named as
/// the SDKCallback member it reaches; numbers come as text.
/// </summary>
public class SDKCallbackInf : MonoBehaviour
{
    public SDKCallback callback;

    void OnMailCountChanged(string count)
    {
        int n;
        if (callback != null && int.TryParse(count, out n)) callback.OnMailCountChanged(n);
    }

    void UseUIMode(string modeId)
    {
        int n;
        if (callback != null && int.TryParse(modeId, out n)) callback.UseUIMode(n);
    }

    // Reward and CD-key replies: parsed into reward items, then handed to the game.
    void OnGotServerData(string data)
    {
        if (callback != null) JALDELIX.user.callCDKeyCallback(data, callback.OnGotServerData);
    }

    void JumpPage(string data)
    {
        if (callback != null) callback.JumpPage(data);
    }

    void ShowTips(string tip)
    {
        if (callback != null) callback.ShowTips(tip);
    }
}
