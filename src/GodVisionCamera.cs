/*
 * Keeps the camera at its current height while moving it to a point computed from its forward
 * direction, the target's position and that height. It then clamps x and z to the enabled limits.
 */
using UnityEngine;

public class GodVisionCamera : MonoBehaviour {
	[System.Serializable]
	public class MoveLimit {
		public bool limitX;
		public bool limitZ;
		public float xMin;
		public float xMax;
		public float zMin;
		public float zMax;
	}
	[System.Serializable]
	public class ZoomLimit {
		public bool limitY;
		public float yMin;
		public float yMax;
	}
	public Transform target;
	public MoveLimit moveLimit;
	public ZoomLimit zoomLimit;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(null == target){
			return;
		}
		
		// Requires a Camera on the same object; it is looked up again every frame.
		Camera cam = GetComponent<Camera>();
		Vector3 camPos = cam.transform.position;
		
		Vector3 p = Utils.getPointOnLine_vp(cam.transform.forward, target.position, camPos.y);
		if(moveLimit.limitX){
			p.x = Mathf.Clamp(p.x, moveLimit.xMin, moveLimit.xMax);
		}
		if(moveLimit.limitZ){
			p.z = Mathf.Clamp(p.z, moveLimit.zMin, moveLimit.zMax);
		}
		
		cam.transform.position = p;
	}
}
