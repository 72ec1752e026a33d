/*
 * Lets the player edit their nickname, then closes itself. A change is sent to the server, and
 * only the success callback updates the stored nickname and the settings scene label.
 */
using UnityEngine;

public class RenamePanel : MonoBehaviour {
	public UIInput nameInput;
	public GameObject okBtn;
	public GameObject cancelBtn;

	protected void Awake () {
		UIEventListener.Get (okBtn).onClick = didPressOkBtn;
		UIEventListener.Get (cancelBtn).onClick = didPressCancel;
	}

	void Start () {
		nameInput.value = UserData.current.nickname;
	}

	void Update () {
	}

	void didPressOkBtn (GameObject btn) {
		string nickname = nameInput.value.Trim ();
		// Blank or unchanged input closes the panel without sending any request.
		if (string.IsNullOrEmpty (nickname) || nickname == UserData.current.nickname) {
			Destroy (this.gameObject);
			return;
		}
		// Over the limit, the panel stays open and shows a hint.
		if (Utils.getStrLength(nickname) > 16) {
			OSD.showHintOsd(Localization.Get ("ui_error_nicknameTooLong"));
			return;
		}

        SocketManager.sharedManager().changeNickname(nickname, (successInfo) => {
			UserData.current.nickname = nickname;
			Destroy (this.gameObject);
			SettingSceneController.current.nameLabel.text = UserData.current.nickname;
		}, null);
	}

	void didPressCancel (GameObject btn) {
		Destroy (this.gameObject);
	}
}
