/*
 * Holds the rules and decision side of a computer-controlled opponent. In Awake it adds a behavior
 * tree whose external tree is loaded from Resources, and a NavMeshAgent that starts disabled; the
 * tree's tasks then call this class's public methods. Moving, attacking, hurting, equipping and
 * picking up are not applied directly: each builds a PlayerSyncMsg with a player id and sends it.
 * Inventory lives in the OtherPlayer's slot objects, which this class edits in place. Damage is
 * computed from the target's defense and this AI's critical chance and is reported as a hurt
 * message that carries the remaining hp.
 */
using UnityEngine;

public class OtherPlayerAI : MonoBehaviour
{
    /// <summary>
    /// Fetched in Awake and used by nearly every method, so this component has to sit on the same
    /// object as an OtherPlayer.
    /// </summary>
    OtherPlayer player;
    /// <summary>
    /// 行为树
    /// </summary>
    BehaviorDesigner.Runtime.BehaviorTree tree;
    /// <summary>
    /// 导航网格
    /// </summary>
    public UnityEngine.AI.NavMeshAgent agent;
    public Transform target;
    /// <summary>
    /// Seconds until the next attack is allowed. Update counts it down, and attack sets it from the
    /// weapon's attack interval.
    /// </summary>
    public float attackCd;

    protected void Awake()
    {
        player = GetComponent<OtherPlayer>();
        tree = gameObject.AddComponent<BehaviorDesigner.Runtime.BehaviorTree>();
        tree.ExternalBehavior = Resources.Load("BehaviorTree/OtherPlayerAITree") as BehaviorDesigner.Runtime.ExternalBehaviorTree;
        agent = gameObject.AddComponent<UnityEngine.AI.NavMeshAgent>();
        // The speed is copied here and copied again every frame in Update, so changes to
        // player.speed reach the agent.
        agent.speed = player.speed;
        agent.angularSpeed = 3600f;
        agent.acceleration = 100f;
        agent.stoppingDistance = 0.5f;
        // Created disabled, so the agent neither steers the object nor needs a NavMesh until
        // something enables it.
        agent.enabled = false;
    }

    protected void Start()
    {
        // The player is reset before the tree is enabled, so the first tick sees full hp and the
        // default weapon.
        prepareNewGame();
        tree.enabled = true;
    }

    protected void Update()
    {
        if (attackCd > 0f)
        {
            // The counter can dip just below zero by one frame's delta; attack only checks whether
            // it is above zero.
            attackCd -= Time.deltaTime;
        }
        agent.speed = player.speed;
    }

    public void moveDir(Vector3 dir)
    {
        var msg = new PlayerSyncMsg(player.playerId, kPlayerSyncMsgType.moveDir);
        msg.makeMoveDirMsg(dir);
        msg.send();
    }

    public void attack()
    {
        // While the cooldown runs the call does nothing and sends no message.
        if (attackCd > 0f)
        {
            return;
        }
        var msg = new PlayerSyncMsg(player.playerId, kPlayerSyncMsgType.attack);
        msg.makeAttackMsg();
        msg.send();
        // A range weapon uses up one unit of its equipped slot's count per attack, through
        // useProp.
        if (player.weapon.isRangeWeapon())
        {
            PropInfo weaponSlot;
            player.findEquippingWeaponSlot(out weaponSlot);
            useProp(weaponSlot);
        }
        // Example: an attackInterval of 0.8 blocks further attacks until Update has counted down
        // 0.8 seconds.
        attackCd = player.weapon.info.attackInterval;
    }

    public void hurt(int damage, int byPlayerId, bool critical, int currentHp)
    {
        var msg = new PlayerSyncMsg(player.playerId, kPlayerSyncMsgType.hurt);
        msg.makeHurtMsg(byPlayerId, damage, critical, currentHp);
        msg.send();
    }

    public void prepareNewGame()
    {
        // Sets hpMax to a fixed 3000 and fills hp to that value; getHpMax is not used here.
        player.hpMax = 3000;
        player.hp = player.hpMax;
        player.takeOffHelmet();
        player.takeOffBreastPlate();
        player.takeOffCuish();
        player.takeOffBoot();
        //装备默认武器
        player.equipWeapon(210000);
        // Recomputes the player's properties after the armor is removed and the default weapon is
        // equipped.
        player.updateProperty();
    }

    void useProp(PropInfo propInfo)
    {
        if (null == propInfo)
        {
            return;
        }
        // Records the time of use under the prop's id in the player's intervalDict.
        player.intervalDict[propInfo.propId] = Time.time;
        propInfo.cnt--;
        // The slot is cleared only when the count drops exactly to zero.
        if (propInfo.cnt == 0)
        {
            removeProp(propInfo);
        }
    }

    void removeProp(PropInfo propInfo)
    {
        // The slot object stays in its list; a propId of 0 is what pickSupply_other treats as an
        // empty slot.
        propInfo.propId = 0;
        propInfo.cnt = 0;

        if (propInfo.equipping)
        {
            player.takeOffWeapon();
            propInfo.equipping = false;

            // After taking off the used-up weapon, the AI switches to the first consumable slot
            // whose type is weapon; if there is none, it stays unarmed.
            foreach (var p in player.consumableSlots)
            {
                if (p.propType == kPropType.weapon)
                {
                    equipWeapon(p);
                    break;
                }
            }
        }
        player.updateProperty();
    }

    public int getHpMax()
    {
        // Base 5000 plus each armor slot's hp from the ArmorManager table. Example: armor pieces
        // worth 500 and 300 give 5800.
        int hp = 5000;
        foreach (PropInfo armor in player.armorSlots)
        {
            hp += CSVManager<ArmorManager>.sharedManager().getHp(armor.propId);
        }
        return hp;
    }

    public float getDefense()
    {
        float defense = 0f;
        foreach (var armor in player.armorSlots)
        {
            defense += CSVManager<ArmorManager>.sharedManager().getGeneralDefence(armor.propId);
        }
        return defense;
    }

    public float getDodgeRate()
    {
        float dodgeRate = 0f;
        foreach (var armor in player.armorSlots)
        {
            dodgeRate += CSVManager<ArmorManager>.sharedManager().getDodge(armor.propId);
        }
        return dodgeRate;
    }

    public float getCritical()
    {
        // Base chance 0.1, which is compared against Random.value in the hit methods, so 0.1 means
        // 10%; armor adds to it, and a total of 1 or more makes every hit critical.
        float critical = 0.1f;
        foreach (var armor in player.armorSlots)
        {
            critical += CSVManager<ArmorManager>.sharedManager().getCritical(armor.propId);
        }
        return critical;
    }

    /// <summary>
    /// Armor types go to pickSupply_armor; consumable, weapon and any other type go to
    /// pickSupply_other. Only a successful pickup updates properties and sends a pickSupply message
    /// with the supply's uid.
    /// </summary>
    void pickSupply(Supply supply)
    {
        var success = false;
        switch (supply.info.propType)
        {
            case kPropType.helmet:
            case kPropType.breastPlate:
            case kPropType.cuish:
            case kPropType.boot:
                {
                    success = pickSupply_armor(supply);
                    break;
                }
            case kPropType.consumable:
            case kPropType.weapon:
            default:
                {
                    success = pickSupply_other(supply);
                    break;
                }
        }
        if (success)
        {
            player.updateProperty();
            var msg = new PlayerSyncMsg(player.playerId, kPlayerSyncMsgType.pickSupply);
            msg.makePickSupplyMsg(supply.uid);
            msg.send();
        }
    }

    /// <summary>
    /// 拾取消耗品或武器
    /// </summary>
    /// <param name="supply"></param>
    /// <returns></returns>
    bool pickSupply_other(Supply supply)
    {
        bool success = false;
        PropInfo emptySlot = null;
        int slotIndex = player.findPickableConsumableSlot(supply.info, out emptySlot);
        // A null slot means no consumable slot can take this supply, so the pickup fails.
        if (null == emptySlot)
        {
            return false;
        }

        // An empty slot (propId 0) takes the supply's id and count; an occupied slot of the same
        // kind stacks, adding the supply's count to its own.
        if (emptySlot.propId == 0)
        {
            emptySlot.propId = supply.info.propId;
            emptySlot.cnt = supply.info.cnt;
        }
        else
        {
            emptySlot.cnt += supply.info.cnt;
        }
        // A weapon is always equipped if the AI has none; otherwise it replaces the current weapon
        // with a 50% chance.
        if (supply.info.propType == kPropType.weapon)
        {
            if (!player.hasWeapon())
            {
                equipWeapon(emptySlot);
            }
            else
            {
                if (Random.value < 0.5f)
                {
                    equipWeapon(emptySlot);
                }
            }
        }
        return true;
    }

    /// <summary>
    /// 拾取装备
    /// </summary>
    /// <param name="supply"></param>
    /// <returns></returns>
    bool pickSupply_armor(Supply supply)
    {
        // The armor's classify value from the table is used directly as the index into armorSlots.
        var classify = CSVManager<ArmorManager>.sharedManager().getClassify(supply.info.propId);
        var slot = player.armorSlots[classify];
        if (slot.propId > 0)
        {
            //如果有装备，就不捡了
            return false;
        }
        // Only the slot's id is filled in here; equipArmor just sends the message.
        slot.propId = supply.info.propId;
        equipArmor(supply.info);
        return true;
    }

    /// <summary>
    /// Routes a hit by the object's tag; any other tag is ignored.
    /// </summary>
    public void hitObj(GameObject obj, int attackPower)
    {
        if ("Me".Equals(obj.tag))
        {
            hitMe(attackPower);
        }
        else if ("OtherPlayer".Equals(obj.tag))
        {
            var target = obj.GetComponent<OtherPlayer>();
            hitOtherPlayer(target, attackPower);
        }
        else if ("SupplyBox".Equals(obj.tag))
        {
            var supplyBox = obj.GetComponent<SupplyBox>();
            hitSupplyBox(supplyBox);
        }
    }

    void hitSupplyBox(SupplyBox supplyBox)
    {
        if (null == supplyBox)
        {
            return;
        }
        var msg = new PlayerSyncMsg(player.playerId, kPlayerSyncMsgType.breakSupplyBox);
        msg.makeBreakSupplyBoxMsg(supplyBox.uid);
        msg.send();
    }

    void hitOtherPlayer(OtherPlayer target, int attackPower)
    {
        if (null == target)
        {
            return;
        }
        //1. 基础直接伤害
        var hurtPower = (int)(attackPower * (100f - target.ai.getDefense()) / 100f);
        //2. 是否暴击
        var critical = Random.value < getCritical();
        // Example: attackPower 100 against defense 20 gives (int)(100 * 80 / 100) = 80, and a
        // critical hit doubles that to 160.
        if (critical)
        {
            hurtPower *= 2;
        }

        // leftHp is not clamped and can be negative.
        int leftHp = target.hp - hurtPower;

        // Goes through the target's own AI, so the hurt message carries the target's player id and
        // names this player as the attacker.
        target.ai.hurt(hurtPower, player.playerId, critical, leftHp);
    }

    void hitMe(int attackPower)
    {
        // Defense comes from the local Character, while the critical chance is this AI's own
        // getCritical.
        var character = Character.current;
        //1. 基础直接伤害
        int hurtPower = (int)(attackPower * (100f - character.getGeneralDefence()) / 100f);
        //2. 是否暴击
        bool critical = Random.value < getCritical();

        if (critical)
        {
            hurtPower *= 2;
        }

        int leftHp = character.hp - hurtPower;

        // The message is addressed to the character's player id, with this AI's player as the
        // attacker.
        var msg = new PlayerSyncMsg(character.playerId, kPlayerSyncMsgType.hurt);
        msg.makeHurtMsg(player.playerId, hurtPower, critical, leftHp);
        msg.send();
    }

    void equipWeapon(PropInfo slot)
    {
        PropInfo old;
        player.findEquippingWeaponSlot(out old);
        // Equipping the slot that is already equipped returns without sending a message; old is
        // null when no weapon slot is flagged.
        if (slot.Equals(old))
        {
            return;
        }
        if (null != old)
        {
            // Unflagging the old slot keeps at most one slot marked as equipping from this path.
            old.equipping = false;
        }
        slot.equipping = true;
        var msg = new PlayerSyncMsg(player.playerId, kPlayerSyncMsgType.equipWeapon);
        msg.makeEquipWeaponMsg(slot.propId);
        msg.send();
    }

    void equipArmor(PropInfo propInfo)
    {
        var msg = new PlayerSyncMsg(player.playerId, kPlayerSyncMsgType.equipArmor);
        msg.makeEquipArmorMsg(propInfo.propId);
        msg.send();
    }

    /// <summary>
    /// 导航代理是否已经到达目的地
    /// </summary>
    /// <returns></returns>
    public bool hasAgentReachedDst()
    {
        // remainingDistance is only meaningful once the path has been computed, so a pending path
        // counts as not arrived.
        if (!agent.pathPending)
        {
            //判断X与Z的距离是否小于最小距离
            if (agent.remainingDistance <= agent.stoppingDistance)
            {
                // Within stopping distance, arrival also needs either no remaining path or a
                // velocity of zero.
                if (!agent.hasPath || agent.velocity.sqrMagnitude == 0)
                {
                    return true;
                }
            }
        }
        return false;
    }

    protected void OnTriggerEnter(Collider other)
    {
        // Only objects tagged Supply that carry a Supply component are picked up on contact.
        if ("Supply".Equals(other.tag))
        {
            Supply supply = other.GetComponent<Supply>();
            if (supply != null)
            {
                pickSupply(supply);
            }
        }
    }
}
