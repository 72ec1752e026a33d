/*
 * Drives the settings screen: wires its buttons, mirrors four persisted on/off settings into
 * toggles and shows the user's name, level, avatar and experience progress. Awake publishes the
 * instance as current and binds click handlers; Start reads Setting and UserData, so those must
 * already be populated. Toggle changes are written back through Setting, and PlayerPrefs is
 * flushed when the screen is destroyed.
 */
using UnityEngine;


public class SettingSceneController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is non-null only while this screen exists.
	/// </summary>
	public static SettingSceneController current;

	public GameObject backBtn;
	public GameObject logoutBtn;
	public GameObject rateBtn;
	public GameObject langBtn;
	public GameObject renameBtn;

	public UIToggle soundToggle;
	public UIToggle musicToggle;
	public UIToggle joyStickToggle;
	public UIToggle voiceToggle;
	public UILabel nameLabel;
	public UILabel lvLabel;
	public UISprite avatarSp;
	public UIProgressBar expBar;

	/// <summary>
	/// Private copies of the toggle states, serialized so they show in the inspector; they are
	/// refreshed from Setting in Start and from the toggles in the change handlers.
	/// </summary>
	[SerializeField]
	private bool soundEnable;
	[SerializeField]
	private bool musicEnable;
	[SerializeField]
	private bool fixedJoyStick;
	[SerializeField]
	private bool voiceEnable;

	protected void Awake(){
		current = this;

		UIEventListener.Get (backBtn).onClick = didPressBackBtn;
		UIEventListener.Get (logoutBtn).onClick = didPressLogoutBtn;
		UIEventListener.Get (rateBtn).onClick = didPressRateBtn;
		UIEventListener.Get (langBtn).onClick = didPressLangBtn;
		UIEventListener.Get (renameBtn).onClick = didPressRenameBtn;

	}

	// Use this for initialization
	void Start ()
	{
		soundEnable = Setting.isSoundEnable ();
		soundToggle.value = soundEnable;

		musicEnable = Setting.isMusicEnable ();
		musicToggle.value = musicEnable;

		fixedJoyStick = Setting.isJoyStickFixed ();
		joyStickToggle.value = fixedJoyStick;

		voiceEnable = Setting.isVoiceEnable ();
		voiceToggle.value = voiceEnable;

		nameLabel.text = UserData.current.nickname;
		lvLabel.text = UserData.current.lv.ToString ();

		avatarSp.spriteName = AvatarNode.current.myItem.avatarSp.spriteName;
		// Float casts avoid integer division: exp 30 with a requirement of 120 gives 0.25, where
		// int division would give 0; getExp never returns 0, so the divisor is nonzero.
		expBar.value = (float)UserData.current.exp / (float)CSVManager<ExpManager>.sharedManager ().getExp (UserData.current.lv);
	}

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Flushes any settings written through Setting during the visit.
	/// </summary>
	protected void OnDestroy(){
		PlayerPrefs.Save ();
		current = null;
	}

	/// <summary>
	/// These handlers are public and not bound in Awake; each copies the toggle's current value and
	/// persists it.
	/// </summary>
	public void onSoundToggleChange(){
		soundEnable = soundToggle.value;
		Setting.setSoundEnable (soundEnable);
	}

	public void onMusicToggleChange(){
		musicEnable = musicToggle.value;
		Setting.setMusicEnable (musicEnable);
	}

	public void onJoyStickToggleChange(){
		fixedJoyStick = joyStickToggle.value;
		Setting.setJoyStickFixed (fixedJoyStick);
	}

	public void onVoiceToggleChange(){
		voiceEnable = voiceToggle.value;
		Setting.setVoiceEnable (voiceEnable);
	}	

	void didPressBackBtn (GameObject btn)
	{
		Director.current.popScene ("SettingScene", true);
	}

	void didPressLogoutBtn (GameObject btn)
	{
		// Shows a loading panel before the disconnect so the wait is covered until the callback
		// replaces the scene.
		LoadingPanel.show (30f, 1f);
		SocketManager.sharedManager ().gameChannel.disconnectFromServer (delegate() {
			// Inside the disconnect callback: stored account, password and server choice are
			// blanked and saved before logout, so the login screen does not find them.
			PlayerPrefs.SetString("account", string.Empty);
			PlayerPrefs.SetString("pw", string.Empty);
			PlayerPrefs.SetInt("server", 0);
			PlayerPrefs.Save();

			UserData.current.onLogout();

			// Replaces the scene rather than popping it, so the login screen is loaded as the new
			// scene.
			Director.current.replaceSceneAsync("LoginScene", true);	
		});		
	}

	void didPressRateBtn (GameObject btn)
	{
		// Opens the app's external review page.
		Application.OpenURL("https://www.taptap.com/app/APP_ID/review");
	}

	void didPressLangBtn (GameObject btn)
	{
		CommonUI.createUI<LangPanel>(null, null);
	}

	void didPressRenameBtn (GameObject btn)
	{
		CommonUI.createUI<RenamePanel>(null, null);
	}
}
