/*
 * Turns an on-screen stick into movement commands for Character.current. OnPress claims a single
 * touch and either keeps the frame where it is (fixed setting) or moves the frame toward the
 * finger. Once dragging is set, by OnPress or OnDragStart, Update maps the touch into the frame's
 * local space, clamps the ball to dragMax, and sends one move vector per frame through the
 * third-person or camera-relative command. Releasing, or calling setEnable(false), clears the
 * touch, snaps the frame back beside the attack button, and stops the character's moving state.
 */
using UnityEngine;

public class JoyStick : MonoBehaviour
{
    public UISprite frame;
    public UISprite ball;
    [SerializeField]
    private bool isPress = false;
    [SerializeField]
    private bool dragging = false;
    [SerializeField]
    private bool isEnable = false;
    private Vector3 uiOrigin = Vector3.zero;
    private Vector3 dragPos = Vector3.zero;
    private float dragMax = 0;
    private UICamera.MouseOrTouch touch = null;
    public bool thirdPersionVision = false;

    protected void Awake()
    {
        // The ball may travel 40% of the frame's width from the frame's origin. For example, a
        // 200-wide frame gives a dragMax of 80.
        this.dragMax = frame.localSize.x * 0.4f;
    }

    // Use this for initialization
    void Start ()
    {
    }
    
    // Update is called once per frame
    void Update ()
    {
        // Movement is sent only when the stick is enabled, pressed and dragging, and a local
        // character exists.
        if(!isEnable)
        {
            return;
        }

        if(!isPress)
        {
            return;
        }

        if(!dragging)
        {
            return;
        }

        if(null == Character.current)
        {
            return;
        }

        // The held touch's screen position goes to world space and then into the frame's local
        // space, so dragPos is the ball's offset from the frame origin.
        var mousePoint = new Vector3(touch.pos.x, touch.pos.y, UICamera.mainCamera.transform.position.z);
        var worldPoint = UICamera.mainCamera.ScreenToWorldPoint(mousePoint);
        this.dragPos = frame.transform.InverseTransformPoint(worldPoint);
        // Longer offsets keep their direction but are cut to dragMax. For example, with dragMax
        // 80, an offset of (60, 80) has length 100 and becomes (48, 64).
        if(this.dragPos.magnitude > this.dragMax)
        {
            this.dragPos = this.dragPos.normalized * this.dragMax;
        }
        ball.transform.localPosition = this.dragPos;

        var mainCtrl = MainSceneController.current;
        var character = Character.current;

        if (this.thirdPersionVision)
        {
            var moveDir = Vector3.zero;
            // In third-person mode the offset steers along the character's own right and forward
            // axes, with x to the right and y forward.
            var rightDir = this.dragPos.x * character.transform.right;
            var fwdDir = this.dragPos.y * character.transform.forward;
            moveDir += rightDir;
            moveDir += fwdDir;

            if (moveDir != Vector3.zero)
            {
                // Normalising means only the direction comes from the stick. Distance covered is
                // speed times this frame's deltaTime.
                Vector3 v = moveDir.normalized * Character.current.speed * Time.deltaTime;
                Character.current.makeThridPersonVisionMoveCmd(v);
            }
        }
        else
        {
            Vector3 moveDir = Vector3.zero;
            // Cross products with world up turn the main camera's axes into horizontal right and
            // forward directions, so camera pitch does not tilt the movement.
            Vector3 rightDir = Vector3.Cross(Vector3.up, Camera.main.transform.forward).normalized;
            moveDir += rightDir * (dragPos.x / dragMax);
            Vector3 upDir = Vector3.Cross(Camera.main.transform.right, Vector3.up).normalized;
            moveDir += upDir * (dragPos.y / dragMax);

            if (moveDir != Vector3.zero)
            {
                Vector3 v = moveDir.normalized * Character.current.speed * Time.deltaTime;
                Character.current.makeMoveCmd(v);
            }
        }
    }

    protected void OnDestroy()
    {
    }

    void OnPress(bool val)
    {
        if (!this.isEnable)
        {
            return;
        }

        // While one touch holds the stick, presses from any other touch are ignored.
        if (this.touch != null && this.touch != UICamera.currentTouch)
        {
            return;
        }

        if (val)
        {
            this.isPress = true;
            this.touch = UICamera.currentTouch;
            if (Setting.isJoyStickFixed())
            {
                this.dragging = true;
            }
            else
            {
                Vector3 mousePoint = new Vector3(this.touch.pos.x, this.touch.pos.y, UICamera.mainCamera.transform.position.z);
                this.uiOrigin = UICamera.mainCamera.ScreenToWorldPoint(mousePoint);
                var localPos = this.transform.InverseTransformPoint(new Vector3(this.uiOrigin.x, this.uiOrigin.y, 0));
                // A press up and to the right of the frame, within dragMax, just moves the frame
                // there and waits for OnDragStart. Any other press starts dragging at once and
                // pulls the frame to within dragMax of the finger. For example, with dragMax 80, a
                // frame at the origin and a press at (-100, 0), dis has length 100 and the frame
                // moves to (-20, 0).
                if (localPos.x >= this.frame.transform.localPosition.x &&
                    localPos.y >= this.frame.transform.localPosition.y &&
                    Vector3.Distance(this.frame.transform.localPosition, localPos) <= this.dragMax)
                {
                    this.frame.transform.localPosition = localPos;
                }
                else
                {
                    this.dragging = true;
                    var dis = localPos - this.frame.transform.localPosition;
                    if(dis.magnitude > dragMax)
                    {
                        this.frame.transform.localPosition = localPos - (dis.normalized * dragMax);
                    }

                    Character.current.setMoving(true);
                }
            }
        }
        else
        {
            this.cancelTouch();
        }
    }

    void OnDragStart()
    {
        if (!this.isEnable)
        {
            return;
        }

        this.dragging = true;
        Character.current.setMoving(true);
    }

    private void resetPos()
    {
        Vector3 pos = MainSceneController.current.attackBtn.transform.position;
        // The resting spot mirrors the attack button's world x across zero, keeping its y and
        // setting z to 0.
        this.frame.transform.position = new Vector3(-pos.x, pos.y, 0);
        this.ball.transform.localPosition = Vector3.zero;
    }

    public void setEnable(bool val)
    {
        this.isEnable = val;
        if(!val)
        {
            cancelTouch();
        }
    }

    /// <summary>
    /// Shared by release and setEnable(false). It calls Character.current.setMoving, so a local
    /// character must exist.
    /// </summary>
    private void cancelTouch()
    {
        this.isPress = false;
        this.dragging = false;
        this.touch = null;
        this.resetPos();
        Character.current.setMoving(false);
    }
}
