using UnityEngine;

/*
 * 毁灭目标
 */ 
public class ClickToDestroy : MonoBehaviour {
	public GameObject target;
    public float preDly=0f;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	/// <summary>
	/// NGUI click message. Destroys the target after preDly seconds; no target, no effect.
	/// </summary>
	void OnClick() {
		if (target!=null) {
            Destroy(target, preDly);
		}
	}
}
