using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using LitJson;

public class BundleLoader : MonoBehaviour {
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null once this object is destroyed.
	/// </summary>
	public static BundleLoader current;
	public float currentProgress;
	public bool loadSuccess;
	public const bool loadLocally = true;
	public Dictionary<kBundleType, AssetBundle> bundles = new Dictionary<kBundleType, AssetBundle>();

	/*!
	 *  \fn    		void Awake()
	 *  \brief 		Unity message, 初始化
	 *  \details 	
	 *	\param 		none
	 *  \return 	none
	 */

	void Awake() { current = this; }
	// Use this for initialization
	void Start() {
	}

	protected void OnDestroy() {
		current = null;
	}
	public void startLoading() {
	}

	/// <summary>
	/// Reports completion at once: progress 1.0 and loadSuccess true, ending on the first step.
	/// </summary>
	private IEnumerator loadBundles(IList<JsonData> bundleList) {
		Debug.Log("AssetBundleLoader=> 资源包全部加载完成");
		currentProgress = 1.0f; 
		loadSuccess = true;
		yield break;
	}

	/*!
	 *  \fn    		void loadBundle(kBundleType type, int version, string urlStr)
	 *  \brief 		加载单个资源包
	 *  \details 	
	 *	\param 		type 		资源包枚举类型
	 *	\param 		version 	资源包版本 
	 *	\param 		urlStr 		资源包路径
	 *  \return 	none
	 */

	public IEnumerator loadBundle(kBundleType type, int version, string urlStr) {
			WWW response = new WWW(urlStr);
			// Polls once per frame, copying progress into currentProgress for display; on failure
			// it keeps the last reported value.
			while (!response.isDone) {
				currentProgress = response.progress;
				Debug.Log("assetbundle loading progress: " + currentProgress);
				yield return 1;
			}
			
			if (response == null) {
				Debug.Log("asset bundle not found, response = null");
				yield break;
			} else if (response.error != null) {
				Debug.Log("asset bundle not found, error = " + response.error);
				yield break;
			}else{
				// The indexer replaces any bundle already stored for this type instead of throwing
				// as Add would.
				bundles[type] = response.assetBundle;
				Debug.Log("asset load success");
				
			}
	}
	/// <summary>
	/// Path.Combine returns bundleName unchanged if it is a rooted path.
	/// </summary>
	public static string GetBundlePathForLoadFromFile(string bundleName) {
		string dataPath = Application.streamingAssetsPath;
		return Path.Combine(dataPath,bundleName);
    }

	public static AssetBundle LoadBundleFromStreamingAssets(string bundleName) {
        return AssetBundle.LoadFromFile(GetBundlePathForLoadFromFile(bundleName));
    }


}
