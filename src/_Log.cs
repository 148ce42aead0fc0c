using System.Collections.Generic;

/// <summary>
/// The SDK's own logs, sent through Analystics with the _LogType number as category.
/// </summary>
internal class _Log
{
    internal void SendPaymentLog(bool isBuyItem, int chargeId, int itemIdFor, int consumePath)
    {
        var label = new Dictionary<string, object>();
        label.Add("isBuyItem", isBuyItem);
        label.Add("itemIdFor", itemIdFor);
        label.Add("consumePath", consumePath);
        JALDELIX.analystics.SendLog("" + (int)_LogType.计费日志, "" + chargeId, __Json.Serialize(label));
    }
}
