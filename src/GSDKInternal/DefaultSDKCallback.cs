/*
 * Fallback SDKCallback that only writes to the Unity log, returns an empty string for user data,
 * and returns 1 for both score and level.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GSDKInternal
{
	class DefaultSDKCallback: SDKCallback
	{
		public void OnMailCountChanged(int count)
		{
			Debug.Log("OnMailCountChanged:" + count);
		}

		public void UseUIMode(int modeId)
		{
			Debug.Log("UseUIMode:" + modeId);
		}
		/// <summary>
		/// The reward items are ignored; only the data string is logged.
		/// </summary>
		public void OnGotServerData(string data, List<GRewardItem> items)
		{
			Debug.Log("OnGotServerData:" + data);
		}

		public string GetUserData() 
		{
			return "";
		}

		public void JumpPage(string data)
		{
			Debug.Log("JumpPage:" + data);
		}

		public int GetMaxScore()
		{
			return 1; 
		}

		public int GetGameLevel(bool isMax)
		{
			return 1; 
		}

		public void ShowTips(string tip)
		{
			// Logged at error level, unlike the other callbacks here.
			Debug.LogError("ShowTips:" + tip);
		}
	}
}
