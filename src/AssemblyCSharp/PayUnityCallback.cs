/*
 * Receives pay results from Java as a proxy for the PayCallback interface. On success it copies
 * the result map into a Hashtable, sets success to true and passes productId (empty if absent) to
 * IapController. It then posts the table as an "iapResult" notification; a failure is only logged.
 */
using System.Collections;
using UnityEngine;
using AssemblyCSharp;

namespace AssemblyCSharp
{
	public class PayUnityCallback : AndroidJavaProxy
	{
		public PayUnityCallback() : base("com.elronia.unity.callback.PayCallback") {
		}
		public void onPaySuccess(AndroidJavaObject obj) {
			Hashtable ht = toHashMap (obj);
			ht ["success"] = true;
			IapController.processPruchaseResultForUserData(ht.strForKey("productId", string.Empty));
			NotificationCenter.DefaultCenter().postNotification ("iapResult", ht);
		}

		public void onPayFailure(AndroidJavaObject obj) {
			Debug.Log ("IAP_FAILURE");
		}

		private Hashtable toHashMap(AndroidJavaObject map) {
			Hashtable ht = new Hashtable ();
			using (AndroidJavaObject entrySet = map.Call<AndroidJavaObject> ("entrySet")) {
				AndroidJavaObject[] entries = entrySet.Call<AndroidJavaObject[]> ("toArray");
				// The loop bound is the map's size, which matches the length of the entrySet array
				// taken just above.
				int size = map.Call<int>("size");
				for(int i = 0; i < size; i++) {
					AndroidJavaObject entry = entries[i];
					string key = entry.Call<string>("getKey");
					string value = entry.Call<string>("getValue");
					ht.Add(key, value);
				}
			}
			return ht;
		}
	}
}
