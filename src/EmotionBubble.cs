using UnityEngine;

public class EmotionBubble : MonoBehaviour {
	public UISprite emotionSp;

	//config
	public int emotionId;
	
	// Use this for initialization
	void Start () {
		// The sprite name uses the id padded to two digits, so id 3 becomes UI_IconFace03.
		emotionSp.spriteName = string.Format("UI_IconFace{0:d2}", emotionId);
	
		// The bubble removes itself after 2.5 seconds.
		Destroy(gameObject, 2.5f);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
