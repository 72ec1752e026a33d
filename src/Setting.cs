/*
 * Wraps PlayerPrefs with typed getters and setters for player settings, each under its own key
 * constant. Bools are stored as 1 or 0, and any other stored value reads as false.
 */
using UnityEngine;

public class Setting {

    public const string kSensitivtyKey = "sensitivity";
    public const string kSoundEnableKey = "soundEnable";
    public const string kMusicEnableKey = "musicEnable";
    public const string kLangKey = "lang";
    public const string kJoyStickKey = "joyStick";
	public const string kVoiceEnableKey = "voiceEnable";

	/// <summary>
	/// Sound and music default to on when nothing is saved; joystick fixing and voice default to
	/// off.
	/// </summary>
	public static bool isSoundEnable () {
		return 1 == PlayerPrefs.GetInt (Setting.kSoundEnableKey, 1); 
	}

	/// <summary>
	/// The audio player is muted or unmuted as well as the value being saved; setMusicEnable does
	/// the same for music.
	/// </summary>
	public static void setSoundEnable (bool val) {
		AudioPlayer.current.setMuteSound (!val);
		PlayerPrefs.SetInt (Setting.kSoundEnableKey, val ? 1 : 0);
	}

	public static bool isMusicEnable () {
		return 1 == PlayerPrefs.GetInt (Setting.kMusicEnableKey, 1); 
	}

	public static void setMusicEnable (bool val) {
		AudioPlayer.current.setMuteMusic (!val);
		PlayerPrefs.SetInt (Setting.kMusicEnableKey, val ? 1 : 0);
	}

	/// <summary>
	/// Sensitivity defaults to 3.
	/// </summary>
	public static int getSensitivity () {
		return PlayerPrefs.GetInt (Setting.kSensitivtyKey, 3);
	}

	public static void setSensitivity (int val) {
		PlayerPrefs.SetInt (Setting.kSensitivtyKey, val);
	}

	public static int getLang () {
		// With nothing saved yet, the language is kLangId.auto.
		return PlayerPrefs.GetInt (Setting.kLangKey, (int)kLangId.auto);
	}

	/// <summary>
	/// Takes the int value of a kLangId, as LangItem passes it.
	/// </summary>
	public static void setLang (int val) {
		PlayerPrefs.SetInt (Setting.kLangKey, val);
	}

	public static bool isJoyStickFixed () {
		return 1 == PlayerPrefs.GetInt (Setting.kJoyStickKey, 0);
	}

	public static void setJoyStickFixed (bool val) {
		PlayerPrefs.SetInt (Setting.kJoyStickKey, val ? 1 : 0);
	}

	public static bool isVoiceEnable(){
		return 1 == PlayerPrefs.GetInt (Setting.kVoiceEnableKey, 0);
	}
	public static void setVoiceEnable(bool val){
		PlayerPrefs.SetInt (Setting.kVoiceEnableKey, val ? 1 : 0);
	}
}
