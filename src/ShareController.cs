using UnityEngine;

public class ShareController : MonoBehaviour {
	// singleton static instance
	public static ShareController current;

	// share platform define 
	public enum kSharePlatform{
		/// <summary>
		/// The numbers are set explicitly, so each platform keeps a fixed integer value.
		/// </summary>
		wechatSession = 0, 	// when share on wechat, share to chat
		wechatTimeline = 1,	// when share on wechat, share to moment 
		facebook = 2		// share for facebook 
	}

	// wechat app id 
	public const string kWechatAppId = "YOUR_WECHAT_APP_ID";

	//------------------------------------------------
	// life cycle functions
	//
	protected void Awake()
	{
		current = this;
	}

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {


	}

	protected void OnDestroy()
	{
		current = null;
	}

	//------------------------------------------------
	// public function
	//

	/// <summary>
	/// show a share menu for user
	/// </summary>
	public void showShareMenu() {
		// show share menu window
		CommonUI.createUI<ShareMenu> (null, null);

	}
}
