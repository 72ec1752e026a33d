/*
 * Optionally sets a fixed scale and deactivates the object when it wakes, with scaling applied
 * before hiding.
 */
using UnityEngine;

public class UIAdjustOnAwake : MonoBehaviour {
	public bool scaleOnAwake;
	public Vector3 scale;
	public bool hideOnAwake;

	protected void Awake() {
		if (scaleOnAwake == true) {
			transform.localScale = scale;
		}
		if (hideOnAwake == true) {
			gameObject.SetActive(false);
		}
	}
}
