using System.Collections.Generic;
using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// Chooses the Localization language from the saved setting, falling back to the device language.
/// </summary>
public class LangController : MonoBehaviour {
	// singleton static instance
	public static LangController current;

	// private lang and string define dict, for easy to set language
	private readonly Dictionary<kLangId, string> langDict;

	// current lang id
	public kLangId curLangId;

	[DllImport ("__Internal")]
	private static extern string ios_getSystemLanguage();

	//------------------------------------------------
	// life cycle functions
	//
	public LangController() {
		Dictionary<kLangId, string> dict = new Dictionary<kLangId, string>();
		// The values must match the language names in the localization data exactly, or
		// Localization.language will not find them.
		dict.Add (kLangId.chn_s, "Simplified Chinese"); // must be <Language item="Simplified Chinese"></Language>
		dict.Add (kLangId.chn_t, "Traditional Chinese"); // must be <Language item="Traditional Chinese"></Language>
		dict.Add (kLangId.en, "English");
		dict.Add (kLangId.span, "Spanish");
		dict.Add (kLangId.por, "Portuguese");
		dict.Add (kLangId.fr, "French");
		dict.Add (kLangId.ger, "German");
		dict.Add (kLangId.it, "Italian");
		dict.Add (kLangId.jp, "Japanese");
		dict.Add (kLangId.kr, "Korean");
		this.langDict = dict;
	}

	protected void Awake()
	{
		current = this;

		// If the saved value has no entry in the table, such as kLangId.auto, the device language
		// is used instead.
		this.curLangId = (kLangId)Setting.getLang ();
		string lang = string.Empty;
		this.langDict.TryGetValue (this.curLangId, out lang);
		if (!string.IsNullOrEmpty (lang)) {
			Debug.LogFormat ("cur language is {0}", lang);
			Localization.language = lang;	
		} else {
			this.setSysLang ();
		}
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
	// work functions
	//

	/// <summary>
	/// set language for system language
	/// </summary>
	private void setSysLang() {
		// curLangId stays auto so the choice keeps following the device. The language actually
		// applied is the one from the device.
		this.curLangId = kLangId.auto;
		string lang = string.Empty;
		kLangId langId = kLangId.en;
		SystemLanguage sysLang = getSystemLanuage();
		switch (sysLang) {
		case SystemLanguage.ChineseSimplified: langId = kLangId.chn_s; break;	// simplified cn
		case SystemLanguage.ChineseTraditional: langId = kLangId.chn_t; break;	// tranditional cn
		case SystemLanguage.English: langId = kLangId.en; break; 
		case SystemLanguage.Spanish: langId = kLangId.span; break; // spain
		case SystemLanguage.Portuguese: langId = kLangId.por; break; // brazil
		case SystemLanguage.French: langId = kLangId.fr; break; // france
		case SystemLanguage.German: langId = kLangId.ger; break; // germany
		case SystemLanguage.Italian: langId = kLangId.it; break; // italy
		case SystemLanguage.Japanese: langId = kLangId.jp; break; // japam
		case SystemLanguage.Korean: langId = kLangId.kr; break; // korea
		default: langId = kLangId.en; break;
		}

		this.langDict.TryGetValue (langId, out lang);
		Debug.LogFormat ("LangController=> use system language:{0}", lang);
		Localization.language = lang;
	}

	/// <summary>
	/// set language with id and save it
	/// </summary>
	/// <param name="langId">Lang identifier.</param>
	public void setLang(kLangId langId) {
		if (langId == kLangId.auto) {
			this.setSysLang ();
		} else {
			string lang = string.Empty;
			this.langDict.TryGetValue (langId, out lang);
			// An id that is not in the table is ignored. Both the current id and the current
			// language stay as they were.
			if (!string.IsNullOrEmpty (lang)) {
				Debug.LogFormat ("LangController=> change language to {0}", lang);
				this.curLangId = langId;
				Localization.language = lang;
			}
		}
	}

	/// <summary>
	/// get system language, fix bug from unity 3d.
	/// </summary>
	/// <returns>The system languange.</returns>
	public static SystemLanguage getSystemLanuage() {
		SystemLanguage lang = Application.systemLanguage;
		// On iPhone, Unity may report only Chinese, so the native locale is checked for "zh-Hans"
		// to tell Simplified from Traditional. Any other Chinese code counts as Traditional.
		if (Application.platform == RuntimePlatform.IPhonePlayer && lang == SystemLanguage.Chinese) {
			string iosLang = LangController.ios_getSystemLanguage ();
			if (iosLang.StartsWith ("zh-Hans")) {
				lang = SystemLanguage.ChineseSimplified;
			} else {
				lang = SystemLanguage.ChineseTraditional;
			}
		}
		return lang; 
	}
		
}
