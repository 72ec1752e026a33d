/*
 * Spins target, or this object when target is unset, about the parent's Y axis as the user drags
 * horizontally.
 */
#region

using UnityEngine;
#endregion

public class DragToSpin : MonoBehaviour
{
	public Transform target;
	private Transform mTrans;

	public float speed = 1f;
	// Use this for initialization
	private void Start()
	{
		mTrans = transform;
	}

	private void OnDrag(Vector2 delta)
	{
		// Clears the click notification so releasing the drag does not also register as a click.
		UICamera.currentTouch.clickNotification = UICamera.ClickNotification.None;
		if (target != null)
		{
			// A 20-pixel drag at speed 1 turns -10 degrees. Multiplying on the left applies the
			// turn in parent space.
			target.localRotation = Quaternion.Euler(0f, -0.5f * delta.x * speed, 0f) * target.localRotation;
		}
		else
		{
			mTrans.localRotation = Quaternion.Euler(0f, -0.5f * delta.x * speed, 0f) * mTrans.localRotation;
		}
	}
}
