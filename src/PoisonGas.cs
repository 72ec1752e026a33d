/*
 * Runs the shrinking poison zone. Update watches the lockstep turn counter and calls begin once
 * turn 600 is reached. begin announces the gas, tells the minimap and starts two coroutines. One
 * recomputes the safe radius, effect scale and zone centre every frame from the turn count. The
 * other checks the local character once a second and queues a gas-damage command when it is
 * outside the radius.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PoisonGas : MonoBehaviour
{
    public static PoisonGas current;

    /// <summary>
    /// Starting safe radius in world units. The effect scale and the centre drift are both
    /// expressed as fractions of it.
    /// </summary>
    private const float safeDistanceMax = 173;
    public float safeDistance;

    public float speed;

    public short damagePerSec;

    public Transform planeEffect;

    public Transform circleEffect;

    public int beginTurn;

    public bool hasBegun;

    public Vector3 beginPos;

    protected void Awake()
    {
        current = this;
    }

    void Start()
    {
        safeDistance = safeDistanceMax;
        speed = 0.64f;
        damagePerSec = 200;

        beginTurn = 600;

        showEffect();
    }

    void Update()
    {
        if (!hasBegun && LockStepController.current.playTurnIdx >= beginTurn)
        {
            begin();
        }
    }

    protected void OnDestroy()
    {
        current = null;
    }

    private void begin()
    {
        ScreenHud.show(Localization.Get("ui_toxicStart"));
        MiniMap.current.showPoisonGas();
        StartCoroutine(effectTask());
        StartCoroutine(damageTask());
        hasBegun = true;

        if (!Guider.current.isGuideCompleted(Guider.kGuideId.poisonGas))
        {
            Guider.current.showGuidePanel(Guider.kGuideId.poisonGas);
        }
    }

    // 缩小影响区域
    private IEnumerator effectTask()
    {
        while (safeDistance > 0)
        {
            int currentTurn = LockStepController.current.playTurnIdx;
            // The radius follows lockstep turns rather than frame time. With game time t = (turn -
            // 600) * turnInterval seconds, t = 100 gives 173 - 64 = 109. The radius reaches zero
            // near t = 270, which ends the loop.
            safeDistance = safeDistanceMax - speed * (currentTurn - beginTurn) * LockStepController.current.turnInterval;

            circleEffect.transform.localScale = new Vector3(safeDistance * 2, 1, safeDistance * 2);

            Material mat = planeEffect.GetComponentInChildren<MeshRenderer>().material;
            mat.SetFloat("_ToxicScale", 0.66f / safeDistanceMax * safeDistance);

            // The centre drifts from the origin toward beginPos as the zone shrinks; at radius 109
            // it is about 37 percent of the way there.
            transform.position = Vector3.Lerp(Vector3.zero, beginPos, 1 - (safeDistance / safeDistanceMax));
            yield return 0;
        }
    }
    // 掉血
    private IEnumerator damageTask()
    {
        MainSceneController ctrl = MainSceneController.current;
        while (ctrl.gameStatus == kGameStatus.ongoing)
        {
            yield return new WaitForSeconds(1);
            if (ctrl.gameStatus != kGameStatus.ongoing)
            {
                break;
            }
            Vector3 deltaVec = Character.current.transform.position - transform.position;
            // Height is ignored, so only horizontal distance from the centre counts.
            deltaVec.y = 0;
            if (deltaVec.magnitude > safeDistance)
            {
                // 通知服务器毒气造成伤害
                LockStepCmd cmd = new LockStepCmd();
                // Each client reports only its own character. Hp is not changed here; the damage
                // travels as a lockstep command.
                cmd.playerId = UserData.current.userId;
                cmd.action = kLockStepAction.hurtByGas;
                cmd.damage = damagePerSec;
                LockStepController.current.addCmdToSendBuffer(cmd);
            }
        }
    }

    private void showEffect()
    {
        GameObject prefab = CommonUI.loadPrefabFromAssetBundle("Effects", "ToxicEffect");
        if (null == prefab)
        {
            return;
        }

        GameObject g = GameObject.Instantiate(prefab);
        CommonUI.addChild(gameObject, g);

        planeEffect = g.transform.Find("ToxicPlane");
        circleEffect = g.transform.Find("Toxic");

        circleEffect.transform.localScale = new Vector3(safeDistance * 2, 1, safeDistance * 2);
        Material mat = planeEffect.GetComponentInChildren<MeshRenderer>().material;
        mat.SetFloat("_ToxicScale", 0.66f / safeDistanceMax * safeDistance);
    }
}
