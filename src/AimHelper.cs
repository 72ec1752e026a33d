/*
 * Draws an aiming line from this object along its forward axis: each frame it raycasts up to
 * farDistance, parks the HitPoint child at the hit distance (shown) or at full length (hidden),
 * and ends the LineRenderer there. Awake must find both the child and the renderer before Update
 * runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class AimHelper : MonoBehaviour
{
    public LineRenderer line;
    public Transform hitPoint;

    public const float farDistance = 10.0f;

    protected void Awake()
    {
        hitPoint = transform.Find("HitPoint");
        line = GetComponent<LineRenderer>();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        line.SetPosition(0, transform.position);
        Ray ray = new Ray(transform.position, transform.forward);
        RaycastHit hit;
        // Bit mask with one bit per layer index, so the ray only stops on Environment, Default or
        // Player colliders.
        var mask = 1 << LayerMask.NameToLayer("Environment");
        mask |= 1 << LayerMask.NameToLayer("Default");
        mask |= 1 << LayerMask.NameToLayer("Player");
        bool isHit = Physics.Raycast(ray, out hit, farDistance, mask);
        if (isHit)
        {
            hitPoint.localPosition = new Vector3(0, 0, hit.distance);
            hitPoint.gameObject.SetActive(true);
        }
        else
        {
            hitPoint.localPosition = new Vector3(0, 0, farDistance);
            hitPoint.gameObject.SetActive(false);
        }
        line.SetPosition(1, hitPoint.transform.position);
    }
}
