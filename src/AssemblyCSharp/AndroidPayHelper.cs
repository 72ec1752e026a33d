/*
 * Bridges a purchase from C# to Java on Android. pay turns the optional extra-info dictionary into
 * a java.util.HashMap and wraps it, with the description and price, in a Java PayData object. It
 * then hands that object and Unity's current activity to a static Call method on the entry
 * activity class. Before each launch a new PayUnityCallback is registered, so results come back
 * through it. sharedHelper exposes the single instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
	public class AndroidPayHelper
	{
		private static AndroidPayHelper instance = new AndroidPayHelper();
		private AndroidPayHelper()
		{
		}

		private const string payDataClassDefinition = "com.elronia.unity.data.PayData";
		private const string entryActivityClassDefinition = "com.elronia.common.EntryActivity";

		public void pay(string goodsDesc, int price, Dictionary<string, string> dict)
		{
			// dictToMap returns null for a null dict, and that null is passed on as extInfo; both
			// Java objects are disposed once launchPayActivity returns.
			using (AndroidJavaObject extInfo = dictToMap(dict)) {
				using (AndroidJavaObject payData = new AndroidJavaObject(payDataClassDefinition, goodsDesc, price, extInfo)) {
					launchPayActivity(payData);
				}
			}
		}

		public Dictionary<string, string> createDictWithSingleValue(string key, string value) {
			Dictionary<string, string> dict = new Dictionary<string, string>();
			dict.Add(key, value);
			return dict;
		}

		private AndroidJavaObject dictToMap(Dictionary<string, string> dict)
		{
			if(dict == null) {
				return null;
			}
			AndroidJavaObject map = new AndroidJavaObject("java.util.HashMap");
			foreach (KeyValuePair<string, string> kvp in dict)
			{
				// put returns the key's previous value, read as a string and ignored; keys cannot
				// repeat because they come from a Dictionary.
				map.Call<string>("put", kvp.Key, kvp.Value);
			}
			return map;
		}

		private void launchPayActivity(AndroidJavaObject payData) {
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaClass activityClass = new AndroidJavaClass(entryActivityClassDefinition);
			PayUnityCallback callback = new PayUnityCallback();
			// The callback is registered before Call so it is already in place when the pay flow
			// starts; each launch registers a fresh proxy.
			activityClass.CallStatic ("setPayCallback", callback);
			activityClass.CallStatic ("Call", jo, payData);
		}

		public static AndroidPayHelper sharedHelper()
		{
			return instance;
		}
	}
}
