/*
 * Builds message dialogs with a title, a text and one or two buttons. ShowOsd fills the labels and
 * returns the dialog, so callers can set btn1Block or btn2Block afterwards. Start then wires
 * clicks on the buttons still present. A button with no callback closes the dialog; when a
 * callback is set, it runs instead and must close the dialog itself.
 */
using UnityEngine;

public class OSD : MonoBehaviour {

	public System.Action btn1Block;
	public System.Action btn2Block;
	
	public UISprite bg;
	public GameObject btn1;
	public GameObject btn2;

	public UILabel titleLabel;
	public UILabel contextLabel;
	public UILabel btn1Label;
	public UILabel btn2Label;
	public UISprite icon;

	public static OSD ShowOsd(string title, string content, string btn1Title = null, string btn2Title = null)
	{
		OSD osd = CommonUI.createUI<OSD> ("OSD");
		osd.titleLabel.text = title;
		osd.contextLabel.text = content;
		
		if (string.IsNullOrEmpty (btn1Title)) {
			// A missing first button title falls back to the localized ok text.
			osd.btn1Label.text = Localization.Get("ok", true);
		}
		else
		{
			osd.btn1Label.text = btn1Title;
		}
		
		if (string.IsNullOrEmpty (btn2Title)) {
			// Single-button layout: the second button is removed, and the first moves to the
			// background's horizontal centre at its own height and depth.
			GameObject.Destroy(osd.btn2);
			Vector3 pos = osd.btn1.transform.localPosition;
			osd.btn1.transform.localPosition = new Vector3(osd.bg.localCenter.x, pos.y, pos.z);
		}
		else
		{
			osd.btn2Label.text = btn2Title;
		}


		return osd;
	}

	/// <summary>
	/// Confirm dialogs always get ok and cancel buttons, and this one-argument form also uses the
	/// localized hint title.
	/// </summary>
	public static OSD showConfirmOsd(string content)
	{
		string title = Localization.Get("hint", true);
		string btn1Title = Localization.Get("ok", true);
		string btn2Title = Localization.Get("cancel", true);
		
		return ShowOsd (title, content, btn1Title, btn2Title);
	}

	public static OSD showConfirmOsd(string title, string content)
	{
		string btn1Title = Localization.Get("ok", true);
		string btn2Title = Localization.Get("cancel", true);
		
		return ShowOsd (title, content, btn1Title, btn2Title);
	}
	
	/// <summary>
	/// Hint dialogs get only the ok button, because a null second title removes the other one.
	/// </summary>
	public static OSD showHintOsd(string content)
	{
		string title = Localization.Get("hint", true);
		string btn1Title = Localization.Get("ok", true);

		return ShowOsd (title, content, btn1Title, null);
	}

	void Start () {
		if (null != btn1) 
			UIEventListener.Get (btn1).onClick = didPressBtn1;
		if (null != btn2) 
			UIEventListener.Get (btn2).onClick = didPressBtn2;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void didPressBtn1(GameObject btn)
	{
		if (null != btn1Block) {
			btn1Block ();
		}else{
			Destroy (this.gameObject);
		}
	}

	public void didPressBtn2(GameObject btn)
	{
		if (null != btn2Block) {
			btn2Block ();
		}else{
			Destroy (this.gameObject);
		}
	}
}
