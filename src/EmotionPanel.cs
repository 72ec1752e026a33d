using UnityEngine;

public class EmotionPanel : MonoBehaviour {
    private TweenPosition tweenPos;

	protected void Awake(){
		tweenPos = gameObject.GetComponent<TweenPosition>();
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void show() {
		tweenPos.enabled = true;
		// Rewinding first makes the slide-in replay from the start on every show.
		tweenPos.ResetToBeginning();
		tweenPos.PlayForward();
	}
	
	public void hide() {
	}
}
