/*
 * Forwards analytics events from the game to a static Java class on Android, through Unity's
 * AndroidJavaClass bridge. Init must run first to create that bridge. Every send method returns
 * silently in the editor or before Init has run. The charge methods look up each charge id in
 * U3DPayConfig, copy the item into a string dictionary with id, name, index and price keys,
 * serialize it to JSON, and pass that string to the Java side.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GSDKInternal
{
	class Analystics
	{
		/// <summary>
		/// Stays null in the editor and until Init runs, which is why each send method checks it
		/// before calling.
		/// </summary>
		AndroidJavaClass mJava;
		internal void Init()
		{
			if (Application.isEditor)
				return;
			mJava = new AndroidJavaClass("com.games.gp.sdks.analysis.Analystics");
		}

        public void SendLog(string category, string action, string label)
        {
            if (Application.isEditor)
                return;
            if (mJava == null)
                return;
            mJava.CallStatic("Send", category, action, label);
        }

        public void SendStreamEvent(string eventName, string param, bool newUserEvent)
        {
            if (Application.isEditor)
                return;
            if (mJava == null)
                return;
            // The Java side gets the flag as an int: 1 for true, 0 for false.
            mJava.CallStatic("sendStreamEvent", eventName, param, newUserEvent?1:0);
        }

        public void SendViewCharges(string pageName,List<int> ids)
        {
            if (Application.isEditor)
                return;
            if (mJava == null)
                return;
            // A null or empty list sends nothing at all, not an empty array.
            if (ids == null)
                return;
            if (ids.Count == 0)
                return;
            // Serializes to a JSON array holding one object per id, in list order.
            var jsonArr = new List<Dictionary<string, string>>();
            for (var i = 0; i < ids.Count;i++)
            {
                var item = U3DPayConfig.GetPayItem(ids[i]);
                var obj = new Dictionary<string, string>();
                obj.Add("id",item.gpName);
                obj.Add("name", item.displayName);
                // Numbers are concatenated with an empty string because the dictionary holds only
                // strings, so a chargeId of 3 becomes "3".
                obj.Add("index",item.chargeId+"");
                obj.Add("price",item.gpPrice+"");
                jsonArr.Add(obj);
            }
            string jsonData = __Json.Serialize(jsonArr);
            mJava.CallStatic("sendViewCharges", pageName, jsonData);
        }

        public void SendCallCharge(string pageName, int chargeId)
        {
            if (Application.isEditor)
                return;
            if (mJava == null)
                return;
            var item = U3DPayConfig.GetPayItem(chargeId);
            var obj = new Dictionary<string, string>();
            obj.Add("id", item.gpName);
            obj.Add("name", item.displayName);
            obj.Add("index", item.chargeId + "");
            obj.Add("price", item.gpPrice + "");
            // Unlike SendViewCharges, this sends a single JSON object rather than an array.
            string jsonData = __Json.Serialize(obj);
            mJava.CallStatic("sendCallCharge", pageName, jsonData);
        }
        public void SendChargeSuccess(string pageName, int chargeId)
        {
            if (Application.isEditor)
                return;
            if (mJava == null)
                return;
            var item = U3DPayConfig.GetPayItem(chargeId);
            var obj = new Dictionary<string, string>();
            obj.Add("id", item.gpName);
            obj.Add("name", item.displayName);
            obj.Add("index", item.chargeId + "");
            obj.Add("price", item.gpPrice + "");
            string jsonData = __Json.Serialize(obj);
            mJava.CallStatic("sendChargeSuccess", pageName, jsonData);
        }
    }
}
