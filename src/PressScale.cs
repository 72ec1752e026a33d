/*
 * Enlarges the object while it is pressed by multiplying its local scale by scale on each axis,
 * then restores the saved scale on release. A disabled component ignores presses.
 */
using UnityEngine;

public class PressScale : MonoBehaviour
{
    private Vector3 origin;

    public Vector3 scale = new Vector3(1.05f, 1.05f, 1.05f);

    void Start()
    {
    }

    void Update()
    {

    }

    void OnPress(bool press)
    {
        if (!this.enabled)
        {
            return;
        }
        if (press)
        {
            this.origin = this.transform.localScale;
            this.transform.localScale = Vector3.Scale(this.origin, this.scale);
        }
        else
        {
            this.transform.localScale = this.origin;
        }
    }
}
