using UnityEngine;

/// <summary>
/// Handed to the phone in initAPI; through it the phone asks the game for its data.
/// </summary>
internal class SDKGetterInf : AndroidJavaProxy
{
    public SDKGetterInf() : base("com.games.gp.sdks.account.SDKGetterInf") { }

    public string GetUserData()
    {
        return JALDELIX.mInf.GetUserData();
    }

    public int GetMaxScore()
    {
        return JALDELIX.mInf.GetMaxScore();
    }

    public int GetGameLevel(bool isMax)
    {
        return JALDELIX.mInf.GetGameLevel(isMax);
    }
}
