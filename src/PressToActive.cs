using UnityEngine;

/*
 * 按下，启动目标
 */ 
public class PressToActive : MonoBehaviour {
	public GameObject target;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	/// <summary>
	/// Shows the target while pressed and hides it on release.
	/// </summary>
	void OnPress(bool val) {
		if (target!=null) {
			target.SetActive(val);
		}
	}
}
