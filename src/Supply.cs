/*
 * Represents a pickable item in the world. It loads a model for its prop id and can be thrown to a
 * ground point. While the local player's collider stays inside its trigger, it checks for a free
 * matching slot and queues a pick-up command once per stay.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class Supply : MonoBehaviour
{
    /// <summary>
    /// Shared counter for item uids. SupplyBox increments it before use, so the first item gets 1.
    /// </summary>
    public static int spawnId;

    public PropInfo info;

    public GameObject model;

    public int uid;

    public bool thrownByPlayer;

    private bool interacted;

    protected void Awake()
    {
        gameObject.tag = "Supply";
    }

    void Start()
    {
        // Without info no model is loaded. A creator that sets info right after Instantiate still
        // counts, since Start runs later.
        if (info == null)
        {
            return;
        }

        initModel();
    }

    void Update()
    {
    }

    private void initModel()
    {
        string modelPath = info.propId.ToString();
        GameObject prefab = CommonUI.loadPrefabFromAssetBundle("Supply", modelPath);
        if (null == prefab)
        {
            return;
        }

        model = GameObject.Instantiate(prefab);
        CommonUI.addChild(gameObject, model);
    }

    public void throwToPos(Vector3 pos)
    {
        // 调整pos的高度
        Ray r = new Ray(pos, Vector3.down);
        RaycastHit hitInfo;
        int layerMask = 1 << LayerMask.NameToLayer("Environment");
        // The ground search looks only 5 units down on the Environment layer; with no hit, the
        // item lands at height 0.
        if (Physics.Raycast(r, out hitInfo, 5f, layerMask))
        {
            pos = hitInfo.point;
        }
        else
        {
            pos.y = 0;
        }

        // 抛到目标点
        BoxCollider collider = GetComponent<BoxCollider>();
        if(collider != null)
        {
            // The collider is off during the half-second jump, so the item cannot be picked up
            // mid-air.
            collider.enabled = false;
        }
        transform.DOJump(pos, 1f, 1, 0.5f)
            .SetEase(Ease.Linear)
            .OnComplete(() =>
            { // 刷新物品位置信息
                if (collider != null)
                {
                    collider.enabled = true;
                } }
            );
    }

    protected void OnTriggerStay(Collider other)
    {
        if ("Me" == other.tag)
        {
            // OnTriggerStay repeats every physics step, so this flag stops duplicate pick-up
            // commands until the player leaves the trigger.
            if (interacted)
            {
                return;
            }

            Character c = Character.current;
            PropInfo slot = null;
            switch (info.propType)
            {
                case kPropType.helmet:
                case kPropType.breastPlate:
                case kPropType.cuish:
                case kPropType.boot:
                    c.findPickableArmorSlot(info, out slot);
                    break;

                case kPropType.weapon:
                    c.findPickableWeaponSlot(info, out slot);
                    break;

                default:
                    c.findPickableConsumableSlot(info, out slot);
                    break;
            }

            // With no free slot nothing is sent and the check repeats on the next step, so freeing
            // a slot while standing here lets the pick-up go through.
            if (slot != null)
            {
                LockStepCmd cmd = new LockStepCmd();
                cmd.playerId = c.playerId;
                cmd.action = kLockStepAction.pickSupply;
                cmd.targetId = uid;
                LockStepController.current.addCmdToSendBuffer(cmd);
                interacted = true;
            }
        }
    }

    protected void OnTriggerExit(Collider other)
    {
        if ("Me" == other.tag)
        {
            interacted = false;
        }
    }
}
