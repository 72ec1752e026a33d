/*
 * Places the camera behind the local character each frame after movement updates. It matches the
 * character's facing, then steps 0.7 right, 1.65 up and 3 back in its own space.
 */
using UnityEngine;

public class ThirdPersonCamera : MonoBehaviour
{
    protected void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {
    }

    protected void LateUpdate()
    {
	    Character c = Character.current;
        if (c != null)
        {
            transform.position = c.transform.position;
            transform.forward = c.transform.forward;
            transform.Translate(0.7f, 1.65f, -3f);
        }
    }
}
