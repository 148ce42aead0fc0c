/*
 * Holds one promotion entry and builds it from JSON, either from a raw string or from an already
 * deserialized dictionary. Both Parse overloads read the same keys. Only "id" is required, and the
 * other keys fall back to defaults through TryGetForDic. Any failure returns null instead of
 * throwing. Each parsed entry gets a clickEvt that passes the entry and a position to
 * JALDELIX.CallPushEvent.
 */
using System;
using System.Collections.Generic;

namespace GSDKInternal
{
    public class GameShowData
    {
        public int id;
        public string title; // title of promotion
        public string icon; // icon of promotion
        public string description; //description of promotion
        public string downloadUrl;  // download link
        public string img; // image of promotion
        public string banner; // banner of promotion
        public bool isHorizontal;//is this game show horizontal.
        /// <summary>
        /// Neither Parse overload sets this field.
        /// </summary>
        internal string logoFilePath;
        public Action <int> clickEvt;
        public string packageName;
        static string TryGetForDic(Dictionary<string,object> dic,string key,string def)
        {
            if (dic == null)
                return def;
            // A key that is present with a null value throws here; inside Parse that exception is
            // caught and the result is null.
            return dic.ContainsKey(key) ? dic[key].ToString() : def;
        }
        internal static GameShowData Parse(string data)
        {
            Dictionary<string, object> json;
            var result = new GameShowData();
            try
            {
                // If the text is not a JSON object, the cast gives null and the next line throws,
                // so the method returns null.
                json = __Json.Deserialize(data) as Dictionary<string, object>;
                result.id = Int32.Parse(json["id"].ToString());
                result.title = TryGetForDic(json,"title","");
                result.icon = TryGetForDic(json, "icon", "");
                result.description = TryGetForDic(json, "description", "");
                // JSON key names differ from field names here: download_link fills downloadUrl,
                // and url_scheme fills packageName.
                result.downloadUrl = TryGetForDic(json, "download_link", "");
                result.img = TryGetForDic(json, "img", "");
                result.banner = TryGetForDic(json, "banner", "");
                result.packageName = TryGetForDic(json, "url_scheme", "");
                // Only a value of 1 means horizontal: "1" gives true, while "0" or a missing key
                // gives false. A non-numeric value throws, and the method returns null.
                result.isHorizontal = Int32.Parse(TryGetForDic(json, "screen", "0")) == 1;
                // The lambda captures result, so a click reports this same entry along with the
                // position passed in.
                result.clickEvt = (pos) => { JALDELIX.CallPushEvent(result,pos); };
            }
            catch (Exception)
            {
                return null;
            }
            return result;
        }

        internal static GameShowData Parse(Dictionary<string, object> json)
        {
            // A null dictionary returns null without going through the try block.
            if (json == null)
                return null;
            var result = new GameShowData();
            try
            {
                result.id = Int32.Parse(json["id"].ToString());
                result.title = TryGetForDic(json, "title", "");
                result.icon = TryGetForDic(json, "icon", "");
                result.description = TryGetForDic(json, "description", "");
                result.downloadUrl = TryGetForDic(json, "download_link", "");
                result.img = TryGetForDic(json, "img", "");
                result.banner = TryGetForDic(json, "banner", "");
                result.packageName = TryGetForDic(json, "url_scheme", "");
                result.isHorizontal = Int32.Parse(TryGetForDic(json, "screen", "0")) == 1;
                result.clickEvt = (pos) => { JALDELIX.CallPushEvent(result,pos); };
            }
            catch (Exception)
            {
                return null;
            }
            return result;
        }
    }

}
