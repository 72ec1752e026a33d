/*
 * On-screen attack stick: while pressed it both steers the character and fires repeatedly. Update
 * turns the finger's offset from the button, clamped to half the frame width, into either a turn
 * rate (third-person view) or a facing direction on the ground plane. A coroutine started in Start
 * fires one attack per weapon interval while the game is ongoing and the button is pressed,
 * sending each as a lockstep command. setEnable(false) clears the press and drag through the same
 * handlers touch input uses.
 */
using UnityEngine;
using System.Collections;


public class AttackBtn : MonoBehaviour
{
    public bool pressing;
    public bool dragging;
    public bool cding;

    public bool fireLock;

    [SerializeField]
    bool isEnable;

    /// <summary>
    /// UI Stuff
    /// </summary>
    ///
    [Header("UI Stuff")]
    public UISprite frame;
    public UISprite ball;
    public UISprite weaponSp;

    public bool thirdPersionVision;

    Vector3 dragPos;
    float dragMax;

    /// <summary>
    /// The touch that began the current press; other touches are ignored until it is released.
    /// </summary>
    UICamera.MouseOrTouch touch;

    protected void Awake()
    {
        dragMax = frame.localSize.x / 2;
    }

    // Use this for initialization
    void Start()
    {
        StartCoroutine(doAttackTask());
    }

    // Update is called once per frame
    void Update()
    {
        if (!isEnable)
            return;

        if (!pressing)
            return;

        Vector3 vPos = new Vector3(touch.pos.x, touch.pos.y, UICamera.mainCamera.transform.position.z);
        var p = UICamera.mainCamera.ScreenToWorldPoint(vPos);
        dragPos = transform.InverseTransformPoint(p);
        // Clamping keeps the ball inside the frame; e.g. a frame 200 wide gives dragMax 100, so a
        // drag of length 150 is cut to length 100.
        if (dragPos.magnitude > dragMax)
        {
            dragPos = dragPos.normalized * dragMax;
        }

        if (thirdPersionVision)
        {
            float deg = 90.0f;
            // Turn rate in degrees per second is proportional to the horizontal offset: half of
            // dragMax to the right turns 45 degrees per second; the vertical offset is ignored.
            deg = (dragPos.x / dragMax) * 90;
                float delta = deg * Time.deltaTime;
                if (delta != 0)
                    Character.current.transform.Rotate(0, delta, 0);
        }
        else
        {
            Vector3 direction = Vector3.zero;
            // Camera-relative ground axes: the drag's x maps to the camera's right, its y to the
            // camera's forward flattened onto the ground, so pushing up turns the character to
            // face away from the camera.
            Vector3 xDir = Vector3.Cross(Vector3.up, Camera.main.transform.forward).normalized;
            direction += xDir * dragPos.x;
            Vector3 yDir = Vector3.Cross(Camera.main.transform.right, Vector3.up).normalized;
            direction += yDir * dragPos.y;
            if (dragging)
            {
                Character.current.transform.forward = direction;
                ball.transform.localPosition = dragPos;
            }
            else if(direction.magnitude > dragMax * 0.6f)
            {
                // Outside a drag, a press turns the character only once the offset passes 60% of
                // dragMax (60 when dragMax is 100), so a short tap fires without turning.
                Character.current.transform.forward = direction;
                ball.transform.localPosition = dragPos;
            }
            else
            {
                ball.transform.localPosition = Vector3.zero;
            }
        }
    }

    void OnPress(bool val)
    {
        // Disabled, the button takes no press (setEnable(false) ends a held one this way).
        if (!isEnable)
        {
            pressing = false;
            return;
        }

        if (touch != null)
        {
            if (touch != UICamera.currentTouch)
                return;
        }
        pressing = val;

        if (val)
        {
            pressing = true;
            touch = UICamera.currentTouch;
        }
        else
        {
            cancelTouch();
        }
    }

    IEnumerator doAttackTask()
    {
        yield return new WaitUntil(() => kGameStatus.ongoing == MainSceneController.current.gameStatus);
        while (MainSceneController.current.gameStatus == kGameStatus.ongoing)
        {
            // The inner loop keeps firing while the button stays held; cding blocks canFire during
            // the wait, and once released the outer loop polls each frame.
            while (canFire())
            {
                cding = true;
                foreach(var buff in Character.current.buffList)
                {
                    if(buff.autoAim)
                    {
                        aimNearestPlayer();
                        break;
                    }
                }
                attackOnce();
                // The wait uses the weapon's attackInterval, read after each shot, so a weapon
                // change takes effect on the next cycle.
                float interval = Character.current.weapon.info.attackInterval;
                yield return new WaitForSeconds(interval);
                cding = false;
            }
            yield return 0;
        }
    }

    bool canFire()
    {
        if (fireLock)
            return false;

        if (!pressing)
            return false;

        if (cding)
            return false;

        return true;
    }

    void attackOnce()
    {
        LockStepCmd cmd = new LockStepCmd();
        cmd.playerId = UserData.current.userId;
        cmd.action = kLockStepAction.attack;
        // Aim defaults to the character's facing; any autoAim buff replaces it with the vector to
        // the nearest player.
        cmd.offset = Character.current.transform.forward;
        foreach (var buff in Character.current.buffList)
        {
            if (buff.autoAim)
            {
                cmd.offset = aimNearestPlayer();
                break;
            }
        }
        LockStepController.current.addCmdToSendBuffer(cmd);
    }


    Vector3 aimNearestPlayer()
    {
        var character = Character.current;
        // Search radius is the bullet range for ranged weapons and a fixed 2.0 otherwise; with no
        // player in reach the current facing is returned.
        float radiu = character.weapon.isRangeWeapon() ? character.weapon.info.bulletRange : 2.0f;
        var player = character.findNearestPlayer(radiu);
        if (player != null)
        {
            return player.transform.position - character.transform.position;
        }
        return character.transform.forward;
    }

    public void setEnable(bool val)
    {
        isEnable = val;
        if (!val)
        {
            // isEnable is already false, so OnPress only clears pressing here; OnDragEnd then
            // clears dragging and recentres the ball.
            OnPress(false);
            OnDragEnd();
        }
    }

    void OnDragStart()
    {
        if (!isEnable)
            return;

        dragging = true;
    }

    void OnDragEnd()
    {
        dragging = false;
        resetPos();
    }
    
    void resetPos()
    {
        ball.transform.localPosition = Vector3.zero;
    }

    void cancelTouch()
    {
        pressing = false;
        dragging = false;
        touch = null;
        resetPos();
    }
}
