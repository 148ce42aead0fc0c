/*
 * Wraps a Java SDK class reached through AndroidJavaClass and exposes account, mail, help,
 * Facebook and Twitter, ranking, push and remote-parameter calls. Init must run first: it creates
 * the callback GameObject and, outside the editor, creates mJava and hands the SDK the activity,
 * an orientation flag, an SDKGetterInf and the callback object's name. Most calls return a fixed
 * value or do nothing in the editor or while mJava is null. Asynchronous calls create a GameObject
 * with a tick-stamped name that carries a result component, then pass that name to Java. Ranking
 * and user-info updates go through the SDKLinkUI object instead.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class User
{
	/// <summary>
	/// Stays null in the editor and until Init runs, and each method that calls the SDK checks it
	/// first and falls back to a default.
	/// </summary>
	AndroidJavaClass mJava=null;
	/// <summary>
	/// The component on the JavaCallback11 object created in Init; sendGameRequest drops its
	/// results while this is null.
	/// </summary>
	internal SDKCallbackInf callback;

	/// <summary>
	/// Holds only the latest updateUserInfo callback, so a second call before the first answer
	/// replaces it.
	/// </summary>
	private Action<bool,string> mUpdateNicknameCallback = null;

	internal void Init ()
    {
		GameObject callbackHandler=new GameObject ("JavaCallback11");
		callback=callbackHandler.AddComponent<SDKCallbackInf> ();
		if (!Application.isEditor) {
			mJava = new AndroidJavaClass ("com.games.gp.sdks.account.GPSDK");
			using (AndroidJavaClass UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject> ("currentActivity")) {
					callback.callback=JALDELIX.mInf;
					// Landscape means width strictly exceeds height, so a square screen is sent as
					// not horizontal.
					bool isHorizontal=Screen.width>Screen.height;
					Debug.LogError ("width="+Screen.width);
					Debug.LogError ("height="+Screen.height);
					Debug.LogError ("isHorizontal="+isHorizontal);
                    // The SDK receives the callback GameObject's name, not a reference to it.
                    mJava.CallStatic("initAPI", activity, isHorizontal, new SDKGetterInf(), callbackHandler.name);
				}
			}
		}
	}

	public string getNickName(){
		if (Application.isEditor) {
			return Environment.UserName;
		}
		if (mJava == null)
			return "";
		return mJava.CallStatic<string> ("getNickName");
	}


	public string getChannelId(){
		// The same fixed channel id is returned in the editor and when mJava was never created.
		if (Application.isEditor) {
			return "9999999";
		}
		if (mJava == null)
			return "9999999";
		return mJava.CallStatic<string> ("getChannelId");
	}

	public void updateUserInfo(string nickname, string phone, Action<bool,string> callback){
		this.mUpdateNicknameCallback = callback;
		// In the editor the update goes to ServerTest when one exists; otherwise it completes at
		// once with empty data, which the result handler treats as success.
		if (Application.isEditor) {
			if(ServerTest.Instance != null){
				Dictionary<string, string> args = new Dictionary<string, string>();
				args["nickname"] = nickname;
				args["phone"] = phone;
				ServerTest.Instance.getFromServer_("user/updateUser", args, updateUserInfoResultCallback);
			}else{
				updateUserInfoResultCallback("");
			}
			return;
		}
		if (mJava == null)
			return;
		string callbackId = "" + DateTime.Now.Ticks;
		// The receiver is attached to the existing SDKLinkUI object, and the SDK is told to call
		// OnResult on it; the component destroys itself after delivering one result. Java receives
		// phone before nickname, the reverse of this method's parameter order.
		GameObject findUI = GameObject.Find ("SDKLinkUI");
		OnStringResult transfer=findUI.AddComponent<OnStringResult>();
		transfer.callback =(string data)=>
		{
			this.updateUserInfoResultCallback(data);
			UnityEngine.Object.Destroy(transfer);
		};
		mJava.CallStatic("updateUserInfo",phone,nickname,"OnResult");
	}

	/// <summary>
	/// Success means empty data or a JSON object whose status parses to 1. For example {status:1}
	/// gives true. A missing status becomes -1 and gives false, and non-object JSON or any
	/// exception also gives false.
	/// </summary>
	private void updateUserInfoResultCallback(string data)
	{
		if (mUpdateNicknameCallback == null)
			return;
		if (string.IsNullOrEmpty (data)) {
			mUpdateNicknameCallback(true, data);
		} else {
			try {
				Dictionary<string, object> ret = __Json.Deserialize (data) as Dictionary<string, object>;
				if (ret != null) {
					string statusStr = ret.ContainsKey("status")?ret ["status"].ToString():"-1";
					int status=-1;
					int.TryParse (statusStr, out status);
					if (status == 1) {
						mUpdateNicknameCallback(true, data);
					} else {
						mUpdateNicknameCallback(false, data);
					}
				} else {
					mUpdateNicknameCallback(false, data);
				}
											
			} catch {
				mUpdateNicknameCallback(false, data);
			}
		}
			
	}

	public string getUid(){
		if (Application.isEditor) {
			return Environment.UserName;
		}
		if (mJava == null)
			return "";
		return mJava.CallStatic<string> ("getUid");
	}

	//兑换码
	public void getCDKey(string cdkey)
	{
		if (Application.isEditor) {
			return;
		}

		if (mJava == null)
			return;
		mJava.CallStatic ("getCDKey", cdkey);
	}

	//兑换码回调
	internal void callCDKeyCallback(string data,Action<string,List<GRewardItem>> callback)
	{
		// Expects a JSON object whose data array holds strings shaped type_id_count. Null or empty
		// data, unparseable JSON, status 0 or a missing data array all yield (null, null).
		if (callback == null)
			return;
		if (string.IsNullOrEmpty (data)) {
			callback (null, null);
			return;
		}
		Dictionary<string, object> ret = __Json.Deserialize (data) as Dictionary<string, object>;
		if (ret == null) {
			callback (null, null);

			Debug.LogError("解析出来的数据 = "+ret);
			return;
		}
		if (""+ret["status"] == "0") {
			//没有该兑换码
			callback (null, null);
			return;
		}
		List<object> itemArray = null;
		if (ret.ContainsKey ("data")) {
			itemArray = ret ["data"] as List<object>;
		}
		if (itemArray == null) {
			callback (null, null);
			return;
		}
		
		List<GRewardItem> rewards = new List<GRewardItem> ();
		int type, id, count = -1;
		// Example: 1_1001_5 becomes typeId 1, itemId 1001, count 5 and type 添加物品. A non-numeric
		// part becomes 0, because TryParse writes 0 on failure.
		for (int i = 0; i < itemArray.Count; i++) {
			string itemStr = itemArray [i].ToString ();
			string[] parts = itemStr.Split ('_');
			type = -1;
			id = -1;
			count = -1;
			int.TryParse (parts[0], out type);
			int.TryParse (parts[1], out id);
			int.TryParse (parts[2], out count);
			GRewardItem item = new GRewardItem ();
			item.itemId = id;
			item.count = count;
			item.typeId = type;
			// The item is added before its type is set; the switch below still updates the same
			// object.
			rewards.Add (item);
			switch (type) {
			case 1://	1	添加物品
				item.type = GRewardType.添加物品;
				break;
			case 2://	2	升级物品
				item.type = GRewardType.升级物品;
				break;
			case 3://	3	解锁
				// For type 3 the id selects the unlock kind: 1, 0 and -1 map to 解锁到指定关卡, 解锁后面关卡
				// and 开启全关卡, and any other id leaves type unset.
				if (id == 1) {
					item.type = GRewardType.解锁到指定关卡;
				} else if (id == 0) {
					item.type = GRewardType.解锁后面关卡;
				} else if (id == -1) {
					item.type = GRewardType.开启全关卡;
				}
				break;
			default:
				item.type = GRewardType.类型未知;
				break;
			}
		}
		// The raw data string is passed back together with the parsed rewards.
		callback (data, rewards);
	}

	public void getAdPage(){
		if (Application.isEditor) {
			return;
		}
		if (mJava == null)
			return;
		mJava.CallStatic ("getAdPage");
	}

	//============Mail=================
	public void showMailDialog(){
		if (Application.isEditor) {
			return;
		}
		if (mJava == null)
			return;
		mJava.CallStatic ("showMailDialog", null);
	}

	public int getNeverReadMailNum(){
		// The editor reports one unread mail, while a device without mJava reports zero.
		if (Application.isEditor) {
			return 1;
		}
		if (mJava == null)
			return 0;

		return mJava.CallStatic<int> ("getNeverReadMailNum");
	}

	void SynaData(){

	}
	//=========人工客服=========
	public string getHelp(){
		if (Application.isEditor) {
			return "PC Help";
		}
		if (mJava == null)
			return "";
		return mJava.CallStatic<string> ("gethelpstr");
	}

	public string getAbout(){
		if (Application.isEditor) {
			return "PC About";
		}
		if (mJava == null)
			return "";
		return mJava.CallStatic<string> ("getaboutstr");
	}


	internal void getFBFriends(Action<List<ThirdUser>> result){
		if (Application.isEditor) {
			return;
		}
		if (mJava == null) {
			return;
		}
		// Each request gets a uniquely named object so the SDK can reach this OnStringResult. The
		// callback receives null when the reply is empty or not a JSON array.
		GameObject go = new GameObject ("Get_Facebook_Friends_Callback_" + DateTime.Now.Ticks);
		OnStringResult trans = go.AddComponent<OnStringResult>();
		trans.callback = (string ret)=>{
			if(result != null)
				result(parseUser(ret));
		};

		mJava.CallStatic ("getFBFriends", go.name);

	}

	internal void sendMessageToFB(string imagePath){
		if (Application.isEditor) {
			return;
		}
		
		if (mJava == null) {
			return;
		}

		mJava.CallStatic ("sendImageMessageToFB",imagePath);
	}
	internal void login(Action<ThirdUser> callback){
		if (Application.isEditor) {
			return;
		}
		if (mJava == null) {
			return;
		}
		GameObject go = new GameObject ("Facebook_Login_Callback_" + DateTime.Now.Ticks);
		OnStringResult trans = go.AddComponent<OnStringResult>();
		// An empty reply gives null; otherwise the JSON object goes to ThirdUser.Parse.
		trans.callback = (string ret)=>{
			if(callback == null) return;
			if(string.IsNullOrEmpty(ret)){
				callback(null);
			}else{
				Dictionary<string,object> dict=__Json.Deserialize(ret) as Dictionary<string,object>;
				ThirdUser user=ThirdUser.Parse(dict);
				callback(user);
			}
		};
		mJava.CallStatic ("loginFBWithCallback", go.name);
	}

	internal void uploadScoreToFackbook(Action<bool> result, int score){
		if (Application.isEditor) {
			return;
		}
		// This log runs before the mJava check, so it appears even when no SDK call follows.
		Debug.LogError ("->" + score);
		if (mJava == null) {
			return;
		}
		// The bool callback is stored on an OnShareResult component, and that object's name is
		// what the SDK receives.
		OnShareResult trans = new GameObject ("Upload_Facebook_Callback_" + DateTime.Now.Ticks).AddComponent<OnShareResult>();
		trans.callback=result;
		mJava.CallStatic ("uploadScoreToFBWithCallback", trans.name, score);
	}

	internal void getFacebookFriendsScore(Action<List<ThirdUser>> result){
		if (Application.isEditor) {
			return;
		}
		if (mJava == null) {
			return;
		}
		GameObject go = new GameObject ("Get_Facebook_Friends_Score_Callback_" + DateTime.Now.Ticks);
		OnStringResult trans = go.AddComponent<OnStringResult>();
		trans.callback = (string ret)=>{
			if(result != null){
				result(parseUser(ret));
			}

		};
		mJava.CallStatic ("getFacebookFriendsScoreWithCallback", go.name);
		
	}

	internal void jumpToFBPage(string url){
		if (Application.isEditor) {
			return;
		}
		if (mJava == null) {
			return;
		}
		mJava.CallStatic ("jumpToFBPage", url);
	}
    internal void sendGameRequest(string message, Action<int> callbacks) {
        if (Application.isEditor) {
            return;
        }
        if (mJava == null) {
            return;
        }
        GameObject go = new GameObject("App_Request_Facebook_Callback_" + DateTime.Now.Ticks);
        OnStringResult trans = go.AddComponent<OnStringResult>();
        // Results are dropped while the Init-created callback component is null. A non-numeric
        // reply gives 0, not -1, since TryParse overwrites times.
        trans.callback = (string data) => {
            if (this.callback == null || callbacks == null)
                return;
            int times = -1;
            int.TryParse(data, out times);
            callbacks.Invoke(times);
        };

        mJava.CallStatic("sendGameRequest", go.name, message);
    }

	/// <summary>
	/// Reads a JSON array of user objects, and entries that are not objects reach ThirdUser.Parse
	/// as null.
	/// </summary>
	private List<ThirdUser> parseUser(string data){
		if(string.IsNullOrEmpty(data))
			return null;
		List<object> ret = __Json.Deserialize (data) as List<object>;
		if(ret == null)
			return null;
		List<ThirdUser> users=new List<ThirdUser>();
		for (int i = 0; i < ret.Count; i++) {
			ThirdUser user=ThirdUser.Parse((ret[i]) as Dictionary<string, object>);
			users.Add(user);
		}
		return users;
	}

	internal void shareFackbook(Action<bool> result,string imagePath){
		if (Application.isEditor) {
			return;
		}
		if (mJava == null) {
			return;
		}
		OnShareResult trans = new GameObject ("Share_Facebook_Callback_" + DateTime.Now.Ticks).AddComponent<OnShareResult>();
		trans.callback=result;
		// The flag passed here is false, and shareFackbookSlient passes true; that is the only
		// difference between the two methods.
		mJava.CallStatic ("shareFBWithCallback", trans.name,false,imagePath);
	}

	internal void shareFackbookSlient(Action<bool> result,string imagePath){
		if (Application.isEditor) {
			return;
		}
		if (mJava == null) {
			return;
		}
		OnShareResult trans = new GameObject ("Share_Facebook_Callback_" + DateTime.Now.Ticks).AddComponent<OnShareResult>();
		trans.callback=result;
		mJava.CallStatic ("shareFBWithCallback", trans.name,true,imagePath);
	}
	internal void shareTwitter(Action<bool> result,string imagePath){
		if (Application.isEditor) {
			return;
		}
		if (mJava == null) {
			return;
		}
		OnShareResult trans = new GameObject ("Share_Twitter_Callback_" + DateTime.Now.Ticks).AddComponent<OnShareResult>();
		trans.callback=result;
		// The Twitter share sends an empty text argument along with the image path.
		mJava.CallStatic ("shareTwitterWithCallback", trans.name, "", imagePath);
	}
	internal void showActivityDialog(){
		if (Application.isEditor) {
			return;
		}
		if (mJava == null) {
			return;
		}
		mJava.CallStatic ("showActivityDialog");
	}

	internal void jumpToGP(){
		if (Application.isEditor) {
			return;
		}
		if (mJava == null) {
			return;
		}
		mJava.CallStatic ("jumpToGP");
	}
	
	internal void sendJoinGroupPageShow(){
		if (Application.isEditor) {
			return;
		}
		if (mJava == null) {
			return;
		}
		mJava.CallStatic ("sendJoinGroupPageShow");
	}

	public bool isInstallFB(){
		if (Application.isEditor) {
			return false;
		}
		if (mJava == null) {
			return false;
		}
		return mJava.CallStatic<bool>("isInstallFB");
	}

	public void exitGame(){
		if (Application.isEditor) {
			return;
		}
		if (mJava == null) {
			return;
		}
		mJava.CallStatic ("exitGame");
	}

	internal void uploadRankScore(int score,Action<string> callback){
		if (Application.isEditor) {
			return;
		}
		if (mJava == null) {
			return;
		}
		// SDKLinkUI holds one pending upload callback, so a new call replaces any earlier one. The
		// SDK answers through the named receiver method.
		SDKLinkUI.Instance.uploadRankCB=callback;
		mJava.CallStatic ("uploadRankScoreT", score,"OnUploadRankScoreResultReceiver");
	}

	internal void getRankData(Action<string> callback){
		if (Application.isEditor) {
			return;
		}
		if (mJava == null) {
			return;
		}
		// As with uploads, only the latest rank-data callback is kept on SDKLinkUI.
		SDKLinkUI.Instance.getRanksDataCB = callback;
		mJava.CallStatic ("getRanksDataT","OnGetRankDataResultReceiver");
	}

	public void addMemWatcher(){
		if (Application.isEditor) {
			return;
		}
		if (mJava == null) {
			return;
		}
		mJava.CallStatic ("addMemListener");
	}

	internal void sendPushAtTime(string title, string message, DateTime time, Action<int> callback) {
		if (Application.isEditor) {
			return ;
		}
		
		if (mJava == null) {
			return ;
		}

		// The name stays empty when no callback is given, and then no receiver object is created.
		string cb = "";
		if (callback != null) {
			GameObject callObj = new GameObject ("sendPushAtTime_Result_" + DateTime.Now.Ticks.ToString());
			OnStringResult transfer=callObj.AddComponent<OnStringResult>();
			transfer.callback = (string result) => {

				if(callback == null)
					return;
				
				int id = -1;
				
				// The callback runs in finally, so it fires even when parsing throws or returns
				// early. id stays -1 only if no id string is reached; an unparsable id gives 0,
				// and data {id:"420"} gives 420.
				try {
					Dictionary<string, object> ret = __Json.Deserialize (result) as Dictionary<string, object>;
					if(ret == null) 
						return;
					
					Dictionary<string, object> data = ret.ContainsKey("data")?ret["data"] as Dictionary<string, object>:null;
					if(data == null) 
						return;
					
					string strId = data.ContainsKey("id")?data["id"].ToString():"";
					
					int.TryParse(strId, out id);
					
				} catch(Exception) {
					
				} finally {
					callback(id);
				}
			};
			cb = callObj.name;
		}

		// The time is formatted as given, with a 24-hour clock and no time-zone conversion.
		string timestampStr = time.ToString("yyyy-MM-dd HH:mm:ss");
		mJava.CallStatic ("sendPushAtTime", title, message, timestampStr, cb);
	}
	internal void delPush(string ids, Action<int> callback) {
		if (Application.isEditor) {
			return ;
		}
		
		if (mJava == null) {
			return ;
		}
		
		string cb = "";
		if (callback != null) {
			GameObject callObj = new GameObject ("delPush_Result_" + DateTime.Now.Ticks.ToString());
			OnStringResult transfer=callObj.AddComponent<OnStringResult>();
			transfer.callback=(string result)=>{

				if(callback == null)
					return;
				
				// As in sendPushAtTime, finally always reports. The count stays 0 unless
				// data.actually_del parses, so the sample reply above reports 0.
				int decCount = 0;
				
				try {
//					{ status=1, data={ actually_del=0, id="420" }, code=0 }
					
					Dictionary<string, object> ret = __Json.Deserialize (result) as Dictionary<string, object>;
					if(ret == null) 
						return;
					
					Dictionary<string, object> data = ret.ContainsKey("data")?ret["data"] as Dictionary<string, object>:null;
					if(data == null) 
						return;
					
					string strCount = data.ContainsKey("actually_del")?data["actually_del"].ToString():"";
					
					int.TryParse(strCount, out decCount);
					
				} catch(Exception) {
					
				} finally {
					callback(decCount);
				}
			};
			cb = callObj.name;
		}

		mJava.CallStatic ("delPush", ids, cb);
	}

	internal string getRemoteStringParam(string key, string defaultVal) {
		if (Application.isEditor) {
			// The editor and missing-mJava cases return defaultVal unchanged, and the bool, long
			// and double variants below do the same.
			return defaultVal;
		}
		if (mJava == null) {
			return defaultVal;
		}

		//用服务器返回Key， 获取远端参数
		//用来跨渠道控制
		return mJava.CallStatic<string> ("getRemoteStringParam", key, defaultVal);
	}
	
	internal bool getRemoteBooleanParam(string key, bool defaultVal) {
		if (Application.isEditor) {
			return defaultVal;
		}
		if (mJava == null) {
			return defaultVal;
		}
		return mJava.CallStatic<bool> ("getRemoteBooleanParam",key,defaultVal);
	}
	
	internal long getRemoteLongParam(string key, long defaultVal) {
		if (Application.isEditor) {
			return defaultVal;
		}
		if (mJava == null) {
			return defaultVal;
		}
		return mJava.CallStatic<long> ("getRemoteLongParam", key, defaultVal);
	}
	
	internal double getRemoteDoubleParam(string key, double defaultVal) {
		if (Application.isEditor) {
			return defaultVal;
		}
		if (mJava == null) {
			return defaultVal;
		}
		return mJava.CallStatic<double> ("getRemoteDoubleParam", key, defaultVal);
	}
}
