/*
 * Builds a language picker: LangPanel clones one LangItem per kLangId from auto up to but not
 * including max. Each item labels itself from localization. When chosen, it applies and saves its
 * language, then destroys the whole panel.
 */
using System;
using UnityEngine;

public class LangItem : MonoBehaviour {
	public UILabel nameLabel;
	public GameObject selectBtn;

	public LangPanel panel;

	public kLangId langId;

	protected void Awake () {
		UIEventListener.Get (selectBtn).onClick = didPressSelectBtn;
	}

	/// <summary>
	/// LangPanel assigns langId right after cloning, before Start runs, so the label and the
	/// preselected toggle see the right id.
	/// </summary>
	void Start () {
		nameLabel.text = Localization.Get (string.Format("ui_lang_{0}", langId));
        if (langId == LangController.current.curLangId) {
			selectBtn.GetComponent<UIToggle> ().value = true;
		}
	}

	void Update () {
	}

	void didPressSelectBtn (GameObject btn) {
		LangController.current.setLang (langId);
		Setting.setLang ((int)langId);
		UnityEngine.Object.Destroy (panel.gameObject);
	}
}


public class LangPanel : MonoBehaviour {
	public GameObject itemPrefab;
	public UIGrid container;
	// Use this for initialization
	void Start () {
		showList ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void showList () {
		itemPrefab.SetActive (true);
		for (kLangId id = kLangId.auto; id < kLangId.max; id++) {
			GameObject itemGo = NGUITools.AddChild (container.gameObject, itemPrefab);
			LangItem item = itemGo.GetComponent<LangItem> ();
			if (item != null) {
				item.langId = id;
			}
		}
		itemPrefab.SetActive (false);
		container.Reposition ();

	}
}
