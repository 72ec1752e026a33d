/*
 * Carries one player state update. The constructor sets which player it concerns and what kind of
 * update it is. One make method then fills only the optional fields that kind uses, leaving the
 * rest at their defaults.
 */
using UnityEngine;

public class PlayerSyncMsg : ServerSyncMsg {
    public int playerId;
    public kPlayerSyncMsgType msgType;

	[Header("Optional")]

    public int targetId;
    public int uid;
    public int propId;
    public int cnt;
    public Vector3 dstPos;
	public Vector3 dir;
	public int damage;
	public bool critical;
    public int hp;

	public PlayerSyncMsg () {
	}

    public PlayerSyncMsg(int playerId, kPlayerSyncMsgType msgType) {
        this.playerId = playerId;
        this.msgType = msgType;
    }

	public void makeMoveDirMsg (Vector3 direction) {
		this.dir = direction;
	}

	public void makeAttackMsg () {
	}

	/// <summary>
	/// The attacker's id is stored in targetId, beside the damage, critical flag and remaining hp.
	/// </summary>
	public void makeHurtMsg (int byPlayerId, int damage, bool critical, int currentHp) {
		this.targetId = byPlayerId;
		this.damage = damage;
		this.critical = critical;
        this.hp = currentHp;
	}

    /// <summary>
    /// Weapon and armor ids share propId, so msgType decides how it is read.
    /// </summary>
    public void makeEquipWeaponMsg(int weaponId) {
        this.propId = weaponId;
	}

    public void makeEquipArmorMsg(int armorId) {
        this.propId = armorId;
	}

    public void makeBreakSupplyBoxMsg(int boxUid) {
        this.uid = boxUid;
    }

    public void makePickSupplyMsg(int supplyUid) {
        this.uid = supplyUid;
    }

	public void send () {
        // Returns at once when the message concerns the local character.
        if (Character.current.playerId == playerId) {
    		return;
        }
        MainSceneController ctrl = MainSceneController.current;
        OtherPlayer[] array = ctrl.playerNode.GetComponentsInChildren<OtherPlayer>();
        if (null != array) {
            foreach (var player in array) {
                if (player.playerId == playerId) {
                    break;
                }
            }
        }
	}
}
