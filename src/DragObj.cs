/*
 * Drags an object across the horizontal plane at its current height, following the mouse.
 * OnDragStart records the object's screen depth, and OnDrag must come after it. OnDrag turns the
 * mouse position into a world point at that depth, then extends the line from the camera through
 * that point to the object's height. snip rounds the result to whole units, and clampRange limits
 * x and z to the min/max fields.
 */
using UnityEngine;

public class DragObj : MonoBehaviour {
	public bool snip;
	Vector3 _screenPoint;


	public bool clampRange;
	public float xMin;
	public float zMin;
	public float xMax;
	public float zMax;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnDragStart() {
		if (enabled == false) {
			return;
		}
		// The z of this screen point is the camera distance that every later OnDrag reuses.
		_screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
	}

	public void OnDrag(Vector2 delta) {
		if (enabled == false) {
			return;
		}
		Vector3 sourcePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _screenPoint.z);

		Vector3 dest = Camera.main.ScreenToWorldPoint(sourcePos);

		Vector3 curPos = get3rdPoint(dest, Camera.main.transform.position, transform.position.y, snip);
		if (clampRange) {
			transform.position = checkRange(curPos);
		}
		else {
			transform.position = curPos;
		}
	}

	/// <summary>
	/// Linear interpolation along the line p1-p2 to the point whose height is y. With p1 (2,5,2),
	/// camera p2 (0,10,0) and y 0, the factor (0-5)/(10-5) is -1, which gives (4,0,4). p1 and p2
	/// must differ in height, or the division is by zero.
	/// </summary>
	Vector3 get3rdPoint(Vector3 p1, Vector3 p2, float y, bool snip) {
		float x = p1.x + (p2.x - p1.x) * (y - p1.y) / (p2.y - p1.y);
		float z = p1.z + (p2.z - p1.z) * (y - p1.y) / (p2.y - p1.y);
		if (snip) {
			return new Vector3(Mathf.RoundToInt(x), Mathf.RoundToInt(y), Mathf.RoundToInt(z));
		}
		return new Vector3(x, y, z);
	}

	/// <summary>
	/// Each pair of bounds needs min no greater than max for Mathf.Clamp to behave.
	/// </summary>
	Vector3 checkRange(Vector3 pos) {
		var xRet = Mathf.Clamp(pos.x, xMin, xMax);
		var zRet = Mathf.Clamp(pos.z, zMin, zMax);
		return new Vector3(xRet, pos.y, zRet);
	}
}
