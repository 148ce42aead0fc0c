/*
 * Connects in-game purchases to a Java payment class on Android and keeps running spend totals in
 * PlayerPrefs. Init must run first on a device: it creates a scene object that hosts the
 * U3DPayCallback component, binds the Java class and hands it the product ids as a Java String
 * array. DoCharge and CheckMonthValidate each replace that component's success and failure
 * delegates, build a JSON request from the PayItem, and pass the object's name so the Java side
 * can send its answer there. A success adds the item's gpPrice to TodayPay and TotalPay. In the
 * editor the success path runs at once, with no Java call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class Payment
{
    /// <summary>
    /// One receiver serves every request, and each request overwrites its delegates, so only the
    /// handlers set by the latest call run.
    /// </summary>
    private U3DPayCallback mCallback;
    private AndroidJavaClass mJava;

    /// <summary>
    /// The GameObject created in Init gets this name, and that name is what the Java side uses to
    /// address results.
    /// </summary>
    private const string CALLBACK_NAME = "__U3DPayCallbackName_";

    /// <summary>
    /// In the editor this returns early and leaves mCallback and mJava null, which is safe only
    /// because the other methods also return before touching them there.
    /// </summary>
    internal void Init()
    {
        if (Application.isEditor)
        {
            return;
        }
        Debug.LogError("Try init Payment");
        GameObject go = new GameObject(CALLBACK_NAME);
        this.mCallback = go.AddComponent<U3DPayCallback>();
        this.mJava = new AndroidJavaClass("com.games.gp.sdks.pay.Payment");
        var charges = U3DPayConfig.getAllCharges();
        // The Java method takes a real java.lang.String[], so the C# string array is converted
        // element by element.
        var javaCharges = javaArrayFromCS(charges);
        this.mJava.CallStatic("setProducts", javaCharges);
        for (int i = 0; i < charges.Length; i++)
        {
            Debug.LogError(charges[i]);
        }
    }

    /// <summary>
    /// Builds a String[] of the same length through java.lang.reflect.Array.newInstance, then fills
    /// each slot with a new Java String. An empty input yields a zero-length array.
    /// </summary>
    private AndroidJavaObject javaArrayFromCS(string[] values)
    {
        AndroidJavaClass arrayClass = new AndroidJavaClass("java.lang.reflect.Array");
        AndroidJavaObject arrayObject = arrayClass.CallStatic<AndroidJavaObject>("newInstance", new AndroidJavaClass("java.lang.String"), values.Length);
        for (int i = 0; i < values.Length; ++i)
        {
            arrayClass.CallStatic("set", arrayObject, i, new AndroidJavaObject("java.lang.String", values[i]));
        }
        return arrayObject;
    }
    /// <summary>
    /// 支付
    /// </summary>
    /// <param name="chargeId"></param>
    /// <param name="_callback"></param>
    public void DoCharge(int chargeId, bool isBuyItem, int itemIdFor, int consumePath, System.Action<bool> _callback)
    {
        // The item is looked up before the editor check so that the simulated purchase can use its
        // gpPrice.
        PayItem item = U3DPayConfig.GetPayItem(chargeId);
        if (Application.isEditor)
        {
            // In the editor a purchase of an item priced 0.99 moves TodayPay from 2.0 to 2.99 and
            // raises TotalPay by the same amount, and then reports success.
            TodayPay += item.gpPrice;
            TotalPay += item.gpPrice;
            if (_callback != null) _callback(true);
            return;
        }
        // These closures capture this call's item and callback. Starting another charge before
        // this one answers replaces them.
        mCallback.OnSuccessEvt = delegate (string goodsId)
        {
            TodayPay += item.gpPrice;
            TotalPay += item.gpPrice;
            if (_callback != null) _callback(true);
            // The purchase log is sent only on success, after the caller has been notified.
            JALDELIX.log.SendPaymentLog(isBuyItem, chargeId, itemIdFor, consumePath);
        };
        mCallback.OnFailEvt = delegate (string goodsId, string message)
        {
            if (_callback != null) _callback(false);
        };

        var obj = new Dictionary<string, string>();
        // The flag selects which code and price go into the request. The totals above still add
        // gpPrice in both cases.
        if (U3DPayConfig.Instance.isMIPay)
        {
            obj.Add("type", "mi");
            obj.Add("code", item.miName);
            obj.Add("price", "" + item.miPrice);
            obj.Add("name", item.displayName);
        }
        else
        {
            obj.Add("type", "gp");
            obj.Add("code", item.gpName);
            obj.Add("price", "" + item.gpPrice);
            obj.Add("name", item.displayName);
        }



        // The request is a JSON object with the keys type, code, price and name.
        var s = __Json.Serialize(obj);
        Debug.LogError("s=" + s);
        if (item.isMonthly)
        {
            mJava.CallStatic("Buy", s, item.isMonthly,mCallback.name);
        }
        else
        {
            mJava.CallStatic("Buy", s, item.isMonthly, mCallback.name);
        }
    }

    public void CheckMonthValidate(int chargeId, System.Action<bool> _callback)
    {
        // Builds the same request as DoCharge but sends it to CheckMonthValidate. Success here
        // also adds gpPrice to both totals and sends no purchase log.
        PayItem item = U3DPayConfig.GetPayItem(chargeId);
        if (Application.isEditor)
        {
            TodayPay += item.gpPrice;
            TotalPay += item.gpPrice;
            if (_callback != null) _callback(true);
            return;
        }
        mCallback.OnSuccessEvt = delegate (string goodsId)
        {
            TodayPay += item.gpPrice;
            TotalPay += item.gpPrice;
            if (_callback != null) _callback(true);
        };
        mCallback.OnFailEvt = delegate (string goodsId, string message)
        {
            if (_callback != null) _callback(false);
        };

        var obj = new Dictionary<string, string>();
        if (U3DPayConfig.Instance.isMIPay)
        {
            obj.Add("type", "mi");
            obj.Add("code", item.miName);
            obj.Add("price", "" + item.miPrice);
            obj.Add("name", item.displayName);
        }
        else
        {
            obj.Add("type", "gp");
            obj.Add("code", item.gpName);
            obj.Add("price", "" + item.gpPrice);
            obj.Add("name", item.displayName);
        }

        var s = __Json.Serialize(obj);
        this.mJava.CallStatic("CheckMonthValidate", s, mCallback.name);
    }
    /// <summary>
    /// Persisted under a fixed key from __MD5Code.Encode. It reads 0 when unset, and the setter
    /// saves at once.
    /// </summary>
    public float TotalPay
    {
        get
        {
            return PlayerPrefs.GetFloat(__MD5Code.Encode("TotalPay_"), 0);
        }
        internal set
        {
            PlayerPrefs.SetFloat(__MD5Code.Encode("TotalPay_"), value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// The key carries the local date, so on a new day the value reads 0 from a fresh key while
    /// earlier days' keys stay stored.
    /// </summary>
    public float TodayPay
    {
        get
        {
            return PlayerPrefs.GetFloat(__MD5Code.Encode("TodayPay_") + GetCurrentDay(), 0);
        }
        internal set
        {
            PlayerPrefs.SetFloat(__MD5Code.Encode("TodayPay_") + GetCurrentDay(), value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Uses local time without zero padding: month 3 and day 5 give a key ending in "-3-5".
    /// </summary>
    private string GetCurrentDay()
    {
        DateTime date = DateTime.Now;
        return string.Format("{0}-{1}-{2}", date.Year, date.Month, date.Day);
    }
}
