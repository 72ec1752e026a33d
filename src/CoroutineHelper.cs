using UnityEngine;

public class CoroutineHelper : MonoBehaviour {
	/// <summary>
	/// Holds the most recently awakened instance and is never cleared here.
	/// </summary>
	public static CoroutineHelper current;

	protected void Awake() { current = this; }
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
