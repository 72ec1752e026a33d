using UnityEngine;

/// <summary>
/// Keeps this GameObject alive across scene loads.
/// </summary>
public class NotDestroy : MonoBehaviour {
	// Use this for initialization
	protected void Awake () {
		DontDestroyOnLoad (gameObject);
	}
}
