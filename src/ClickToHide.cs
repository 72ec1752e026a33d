using UnityEngine;

/*
 * 隐藏目标
 */ 
public class ClickToHide : MonoBehaviour {
	public GameObject target;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	/// <summary>
	/// NGUI click message. Only deactivates, so the target can be shown again.
	/// </summary>
	void OnClick() {
		if (target!=null) {
			target.SetActive(false);
		}
	}
}
