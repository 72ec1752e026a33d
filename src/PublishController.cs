using UnityEngine;

public class PublishController : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}


	//------------------------------------------------
	// static function
	//

	public static kPublisher getPublisher() {
		// The editor and any other platform fall back to kPublisher.editor.
		kPublisher publisher = kPublisher.editor;
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			publisher = kPublisher.iOSAppStore;
		} else if (Application.platform == RuntimePlatform.Android) {
			publisher = kPublisher.androidTaptap;
		}
		return publisher;
	}

	public static bool isMelvoNex() {
		return false;
	}
}
