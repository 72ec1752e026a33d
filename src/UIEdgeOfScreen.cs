/*
 * Off-screen marker. Start creates an EdgeIndicator for this object, and each frame the object's
 * viewport position decides whether it shows. When the object is outside the viewport or behind
 * the camera, its direction from the screen centre is stretched to the UI border, and the
 * indicator is placed there with its arrow pointing outward.
 */
using UnityEngine;

public class UIEdgeOfScreen : MonoBehaviour
{
    public string iconName;

    private float uiHeight;
    private float uiWidth;
    private Vector3 dir;
    private Vector3 uiPos;

    private EdgeIndicator indicator;

    // Use this for initialization
    void Start()
    {
        indicator = CommonUI.createUI<EdgeIndicator>();
        indicator.name = string.Format("EdgeIndicator_{0}", this.gameObject.name);
        indicator.icon.spriteName = this.iconName;
        indicator.gameObject.SetActive(false);
        // The UI area is the first UIRoot's height by the camera aspect, shrunk by two icon sizes
        // on each axis so the indicator stays inside the screen.
        uiHeight = UIRoot.list[0].activeHeight;
        uiWidth = uiHeight * UICamera.mainCamera.aspect;
        uiHeight -= indicator.icon.height * 2;
        uiWidth -= indicator.icon.width * 2;
    }

    // Update is called once per frame
    void Update()
    {
        dir = Camera.main.WorldToViewportPoint(this.transform.position);

        // A z below 0 means the object is behind the camera. Its viewport x and y are then mirrored
        // about the centre, and are turned back below.
        if (dir.x < 0f || dir.x > 1f || dir.y < 0f || dir.y > 1f || dir.z < 0f)
        {
            this.showIndicator();

            dir.x -= 0.5f;
            dir.y -= 0.5f;
            if (dir.z < 0)
            {
                dir.x = -dir.x;
                dir.y = -dir.y;
            }
            dir.z = 0;
            // Dividing by the larger component puts that component at ±1, on the edge of the box.
            // For example, offset (0.4, -0.1) becomes (1, -0.25): the indicator sits at the right
            // border, a quarter of the way down from centre.
            dir = dir / Mathf.Max(Mathf.Abs(dir.x), Mathf.Abs(dir.y));

            uiPos.x = dir.x * uiWidth * 0.5f;
            uiPos.y = dir.y * uiHeight * 0.5f;
            uiPos.z = 0;
            this.indicator.transform.localPosition = uiPos;
            // Setting the arrow's up vector to the position points it from the screen centre
            // toward the object.
            this.indicator.dirArrow.transform.up = uiPos;
        }
        else
        {
            this.hideIndicator();
        }
    }

    protected void OnDisable()
    {
        this.hideIndicator();
    }

    protected void OnDestroy()
    {
        // The indicator is a separate UI object, so it is destroyed here together with this
        // component.
        if (null != this.indicator)
        {
            GameObject.Destroy(this.indicator.gameObject);
        }
    }

    private void showIndicator()
    {
        if (null != this.indicator)
        {
            this.indicator.gameObject.SetActive(true);
        }
    }

    private void hideIndicator()
    {
        if (null != this.indicator)
        {
            this.indicator.gameObject.SetActive(false);
        }
    }
}
