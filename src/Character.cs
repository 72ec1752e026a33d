/*
 * Drives the locally controlled player: it predicts its own movement and turns moves, facing,
 * hits, searches of dead players and supply-box hits into LockStepCmd objects queued with
 * LockStepController.current.addCmdToSendBuffer. Movement is first tried on the shared
 * MainSceneController.current.moveHelper controller, and the position it reaches is what gets
 * sent. Update ends the match with winGame once only this player remains. killed locks the
 * on-screen controls and calls loseGame two seconds later. Both end paths report the result
 * through SocketManager and, on success, fill a GameOverPanel and overwrite UserData with the
 * server's values.
 */
using UnityEngine;
using System;
using BestHTTP.SocketIO;
	
public class Character : Player {
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; ConsumableItem, GameOverPanel and Generator read it,
	/// so it is null before this object wakes and after it is destroyed.
	/// </summary>
	public static Character current;
	
	public AimHelper aimHelper;
	/// <summary>
	/// Last position carried by a move command that was actually buffered; makeMoveCmd measures the
	/// next step from it.
	/// </summary>
	public Vector3 newestPos;
	/// <summary>
	/// Stays 0 when the killer is null; GameOverPanel shows the killer row only when this is above
	/// 0.
	/// </summary>
	public int killedById;

	protected override void Awake () {
		base.Awake();
		
		current = this;
		gameObject.tag = "Me";
		playerId = UserData.current.userId;
		
		// The fog-of-war unit is added only on night stages and never in the macOS editor.
		if(Application.platform != RuntimePlatform.OSXEditor && sceneCtrl.isNightStage()){
			FoW.FogOfWarUnit fowUnit = gameObject.AddComponent<FoW.FogOfWarUnit>();
			fowUnit.offset.x = 0;
			fowUnit.offset.y = -2;
			fowUnit.radius = 15;
			fowUnit.angle = 50;
		}
	}

	protected override void Start () {
		base.Start();
	}
	
	protected override void Update () {
		base.Update();
		
		// The game is won only when the players dictionary has exactly one entry and that entry is
		// this player. winGame moves the status away from ongoing, so this fires once.
		if(sceneCtrl.gameStatus == kGameStatus.ongoing && sceneCtrl.players.Count == 1 
			&& sceneCtrl.players.ContainsKey(playerId)){
			winGame();
		}
	}
	
	protected override void OnDestroy () {
		base.OnDestroy();

		current = null;
	}
	
	/// <summary>
	/// The command's offset field holds the absolute position reached, not the step. After
	/// buffering, the actual step (new position minus the last sent position) is compared with the
	/// requested offset. If they match, the move command itself is flagged to face the move
	/// direction. If not, for example because the controller slid or was blocked, a separate
	/// faceDirection command is sent. Unity's Vector3 == compares approximately. Nothing about
	/// facing is sent while the attack button is held.
	/// </summary>
	public void makeMoveCmd(Vector3 offset){
		Vector3 adjustedOffset = adjustMoveOffset(offset);
		// The requested vertical part is replaced with a fixed downward push, so the controller is
		// pulled onto the ground.
		adjustedOffset.y = -15;
		CharacterController moveHelper = MainSceneController.current.moveHelper;
		
		//---auto correct
		LockStepCmd moveCmd = new LockStepCmd();
		moveCmd.playerId = UserData.current.userId;
		moveCmd.action = kLockStepAction.move;
		//correct before move
		moveHelper.transform.position = transform.position;
		moveHelper.Move(adjustedOffset);
		moveCmd.offset = moveHelper.transform.position;
		
		bool added = LockStepController.current.addCmdToSendBuffer(moveCmd);
		if(added){
			Vector3 prevPos = newestPos;
			Vector3 p = moveHelper.transform.position - prevPos;
			newestPos = moveCmd.offset;
			
			if(MainSceneController.current.attackBtn.pressing == false){
				if(p == offset) {
					moveCmd.flag |= LockStepCmd.Flag.faceMoveDir;
				} else {
					makeFaceDirectionCmd(offset);
				}
			}
		}
		
		// The local transform follows the predicted position even when the command was not
		// buffered.
		transform.position = moveHelper.transform.position;
		offset.y = 0;	//clear y, because player don't up/down the ground, if not, player will lay down when hit steep terrain
		// With y cleared, a zero offset gives a zero forward vector.
		transform.forward = offset;
	}
	
	public void makeThridPersonVisionMoveCmd(Vector3 offset) {
		Vector3 adjustedOffset = adjustMoveOffset(offset);
		adjustedOffset.y = -15;
		CharacterController moveHelper = MainSceneController.current.moveHelper;
	
		LockStepCmd moveCmd = new LockStepCmd();
		moveCmd.playerId = UserData.current.userId;
		moveCmd.action = kLockStepAction.move;
		// As in makeMoveCmd, the command carries the position reached; the facing is left as it is.
		moveHelper.transform.position = transform.position;
		moveHelper.Move(adjustedOffset);
		moveCmd.offset = moveHelper.transform.position;
		
		bool added = LockStepController.current.addCmdToSendBuffer(moveCmd);
		// newestPos moves only when the command was buffered, so a later makeMoveCmd still
		// measures its step from the last sent position.
		if(added){
			newestPos = moveCmd.offset;
		}
		transform.position = moveHelper.transform.position;
	}
	
	/// <summary>
	/// Here offset is a direction, not a position. Whether the command was buffered is ignored.
	/// </summary>
	public void makeFaceDirectionCmd(Vector3 offset){
		LockStepCmd faceCmd = new LockStepCmd();
		faceCmd.playerId = UserData.current.userId;
		faceCmd.action = kLockStepAction.faceDirection;
		faceCmd.offset = offset;
		LockStepController.current.addCmdToSendBuffer(faceCmd);
	}
	
	/// <summary>
	/// The killer id is stored before the controls are disabled. loseGame is invoked by name after
	/// 2 seconds, so renaming that method would break this call.
	/// </summary>
	protected override void killed(Player byPlayer){
		base.killed(byPlayer);
		
		if(null != byPlayer) {
			killedById = byPlayer.playerId;
		}
		
		sceneCtrl.joyStick.setEnable(false);
		sceneCtrl.attackBtn.setEnable(false);
		sceneCtrl.skillBtn.setEnable(false);
		
		Invoke("loseGame", 2.0f);
	}
	
	/// <summary>
	/// Always queues one command for prop 220005 with count 1 at the dead player's position. A
	/// second command, for one random slot of the dead player, is queued only if that slot holds a
	/// positive prop id and count. It is placed one unit to the dead player's right. The count is
	/// truncated to short.
	/// </summary>
	public void searchEar(Player deadPlayer){
		//get one ear
		{
			PropInfo prop = new PropInfo(220005, 1);	
			LockStepCmd searchCmd = new LockStepCmd();
			searchCmd.playerId = playerId;
			searchCmd.action = kLockStepAction.searchEar;
			searchCmd.targetId = prop.propId;
			searchCmd.cnt = (short)prop.cnt;
			searchCmd.offset = deadPlayer.transform.position;
			LockStepController.current.addCmdToSendBuffer(searchCmd);
		}
	
		//get others, try left_hand or right_hand or armor randomly
		float rand = UnityEngine.Random.value;
		PropInfo otherPropInfo;
		if(rand > 0.66f){
			int idx = UnityEngine.Random.Range(0, consumableSlots.Count);
			otherPropInfo = deadPlayer.consumableSlots[idx];
		} else if(rand > 0.33f){
			int idx = UnityEngine.Random.Range(0, weaponSlots.Count);
			otherPropInfo = deadPlayer.weaponSlots[idx];
		} else {
			int idx = UnityEngine.Random.Range(0, armorSlots.Count);
			otherPropInfo = deadPlayer.armorSlots[idx];
		}
		if(null != otherPropInfo && otherPropInfo.propId > 0 && otherPropInfo.cnt > 0){
			LockStepCmd searchCmd = new LockStepCmd();
			searchCmd.playerId = playerId;
			searchCmd.action = kLockStepAction.searchEar;
			searchCmd.targetId = otherPropInfo.propId;
			searchCmd.cnt = (short)otherPropInfo.cnt;
			searchCmd.offset = deadPlayer.transform.position + deadPlayer.transform.right;
			LockStepController.current.addCmdToSendBuffer(searchCmd);
		}
	}
	
	/// <summary>
	/// The status changes and lockstep stops before the result is committed. The success callback
	/// runs later and has no failure handler. It does not run if the request fails, in which case
	/// no panel is shown.
	/// </summary>
	void loseGame(){
		sceneCtrl.gameStatus = kGameStatus.lose;
		LockStepController.current.gameOver();
		SocketManager.sharedManager().commitLoseGame(sceneCtrl.roomId, killCnt, getHeavy(), (successInfo) => {
			sceneCtrl.gameOver();
			
			GameOverPanel loseUI = CommonUI.createUI<GameOverPanel>(null, null);
			loseUI.rank = successInfo.intForKey("rank", 0);
			loseUI.lvNew = successInfo.intForKey("level", UserData.current.lv);
			loseUI.expNew = successInfo.intForKey("exp", UserData.current.exp);
			// Old level and experience are read before UserData is overwritten below; with the
			// order reversed, the panel would animate from the new values.
			loseUI.lvOld = UserData.current.lv;
			loseUI.expOld = UserData.current.exp;
			loseUI.rankAward = successInfo.intForKey("rankAward", 0);
			loseUI.killAward = successInfo.intForKey("killAward", 0);
			loseUI.timeAward = successInfo.intForKey("timeAward", 0);
			loseUI.heavyAward = successInfo.intForKey("heavyAward", 0);
			loseUI.gainExp = successInfo.intForKey("gainExp", 0);
			loseUI.deltaTrophy = successInfo.intForKey("deltaTrophy", 0);
			loseUI.killedById = killedById;
			
			UserData.current.coin = successInfo.intForKey("coin", 0);
			UserData.current.trophy = successInfo.intForKey("trophy", 0);
			UserData.current.lv = loseUI.lvNew;
			UserData.current.exp = loseUI.expNew;
			
			MoneyNode.refresh();
		}, null);
	}
	
	/// <summary>
	/// Works like loseGame, but the rank is fixed at 1, sceneCtrl.gameOver is not called and
	/// killedById stays unset, so the panel hides the killer row.
	/// </summary>
	void winGame(){
		sceneCtrl.gameStatus = kGameStatus.win;
		LockStepController.current.gameOver();
		SocketManager.sharedManager().commitWinGame(sceneCtrl.roomId, killCnt, getHeavy(), (successInfo) => {
			GameOverPanel winUI = CommonUI.createUI<GameOverPanel>(null, null);
			winUI.rank = 1;
			winUI.lvNew = successInfo.intForKey("level", UserData.current.lv);
			winUI.expNew = successInfo.intForKey("exp", UserData.current.exp);
			winUI.lvOld = UserData.current.lv;
			winUI.expOld = UserData.current.exp;
			winUI.rankAward = successInfo.intForKey("rankAward", 0);
			winUI.killAward = successInfo.intForKey("killAward", 0);
			winUI.timeAward = successInfo.intForKey("timeAward", 0);
			winUI.heavyAward = successInfo.intForKey("heavyAward", 0);
			winUI.gainExp = successInfo.intForKey("gainExp", 0);
			winUI.deltaTrophy = successInfo.intForKey("deltaTrophy", 0);
			
			UserData.current.coin = successInfo.intForKey("coin", 0);
			UserData.current.trophy = successInfo.intForKey("trophy", 0);
			UserData.current.lv = winUI.lvNew;
			UserData.current.exp = winUI.expNew;
			
			MoneyNode.refresh();
		}, null);
	}
	
	/// <summary>
	/// A Player component takes precedence. Otherwise only objects tagged SupplyBox that carry a
	/// SupplyBox component are hit.
	/// </summary>
	public void hitObj(GameObject obj, float meleeAp, float rangeAp){
		Player player = obj.GetComponent<Player>();
		if(null != player){
			hitPlayer(player, meleeAp, rangeAp);
		} else if("SupplyBox" == obj.tag){
			SupplyBox box = obj.GetComponent<SupplyBox>();
			if(null != box){
				hitSupplyBox(box);
			}
		}
	}
	
	/// <summary>
	/// Damage is computed here and sent as the hit command's value. An immortal target takes 0, and
	/// a dodge roll sets the miss flag and 0. Otherwise a critical roll doubles both attack values.
	/// Each part is reduced by its own defence percentage, the sum by general defence, and the
	/// result is raised to at least 30% of the (possibly doubled) attack total. Example: melee 100,
	/// melee defence 20, general 50 gives 80, then 40, which stays above the 30 floor. With general
	/// defence 80 it gives 16, raised to 30. A target with heal-by-damage turns the result
	/// negative: 40 with heal 0.5 becomes -20.
	/// </summary>
	public void hitPlayer(Player player, float meleeAp, float rangeAp){
		if(null == player){
			return;
		}
		
		LockStepCmd hitCmd = new LockStepCmd();
		hitCmd.playerId = playerId;
		hitCmd.action = kLockStepAction.hitPlayer;
		hitCmd.targetId = player.playerId;

		float damage = 0;
		if(player.isImmortal()) {
			damage = 0;
		} else {
			// Dodge and critical rates are compared as percentages from 0 to 100.
			if(UnityEngine.Random.value * 100 < player.getDodgeRate()){				//dodge
				hitCmd.flag |= LockStepCmd.Flag.miss;
				damage = 0;
			} else {
				if(UnityEngine.Random.value * 100 < getCriticalRate()) {			//critical
					hitCmd.flag |= LockStepCmd.Flag.critical;
					meleeAp *= 2;
					rangeAp *= 2;
				}
				
				if(meleeAp > 0) {															//melee
					float melee = meleeAp * (100f - player.getMeleeDefence()) / 100f;
					if(melee > 0){
						damage += melee;
					}
				}
				
				if(rangeAp > 0) {															//range
					float range = rangeAp * (100f - player.getRangeDefence()) / 100f;
					if(range > 0){
						damage += range;
					}
				}
				
				damage = damage * (100f - player.getGeneralDefence()) / 100f;			//general
				
				if(damage < (meleeAp + rangeAp) * 0.3f) {
					damage = (meleeAp + rangeAp) * 0.3f;								//min damage
				}
			}
			float heal = player.getHealByDamage();
			if(heal > 0) {
				damage = -damage * heal;
			}
		}
		
		// The cast to short drops the fractional part.
		hitCmd.damage = (short)damage;
		LockStepController.current.addCmdToSendBuffer(hitCmd);
		
		// Thorns and vampire effects apply only to positive damage. Thorns sends damage times
		// thorns to this player, so 40 with 0.25 deals 10. Vampire sends the negative of damage
		// times vampire, so 40 with 0.25 heals 10.
		if(damage > 0){
			float thron = player.getThrons();
			if(thron > 0){
				LockStepCmd thronCmd = new LockStepCmd();
				thronCmd.playerId = playerId;
				thronCmd.action = kLockStepAction.hitPlayer;
				thronCmd.targetId = playerId;
				thronCmd.damage = (short)(damage * thron);
				LockStepController.current.addCmdToSendBuffer(thronCmd);
			}
			
			float vampire = getVampire();
			if(vampire > 0){
				LockStepCmd vampireCmd = new LockStepCmd();
				vampireCmd.playerId = playerId;
				vampireCmd.action = kLockStepAction.hitPlayer;
				vampireCmd.targetId = playerId;
				vampireCmd.damage = (short)(-damage * vampire);
				LockStepController.current.addCmdToSendBuffer(vampireCmd);
			}
		}
	}
	
	/// <summary>
	/// Only the box uid is sent; no damage is computed for boxes.
	/// </summary>
	public void hitSupplyBox(SupplyBox box){
		if(null == box){
			return;
		}
		LockStepCmd hitCmd = new LockStepCmd();
		hitCmd.playerId = playerId;
		hitCmd.action = kLockStepAction.hitBox;
		hitCmd.targetId = box.uid;
		LockStepController.current.addCmdToSendBuffer(hitCmd);
	}
	
	/// <summary>
	/// The attack button icon follows the new weapon, and the aim helper is shown only for range
	/// weapons.
	/// </summary>
	public override void equipWeapon(int weaponId){
		base.equipWeapon(weaponId);
		sceneCtrl.attackBtn.weaponSp.spriteName = weapon.info.iconName;
		
		if(weapon.isRangeWeapon()){
			showAimHelper();
		} else {
			hideAimHelper();
		}
	}
	
	/// <summary>
	/// The helper is created the first time it is needed and only reactivated after that. If the
	/// prefab fails to load, aimHelper stays null and the next call tries again.
	/// </summary>
	void showAimHelper(){
		if(null != aimHelper){
			aimHelper.gameObject.SetActive(true);
		} else {
			GameObject prefab = CommonUI.loadPrefabFromAssetBundle("Effects", "AimHelper");
			if(null == prefab){
				return;
			}
			GameObject aimHelperObj = GameObject.Instantiate(prefab);
			CommonUI.addChild(gameObject, aimHelperObj);
			
			CommonUI.addChild(model.firePoint.gameObject, aimHelperObj);
			
			aimHelper = aimHelperObj.AddComponent<AimHelper>();
		}
	}
	
	void hideAimHelper(){
		if(null != aimHelper){
			aimHelper.gameObject.SetActive(false);
		}
	}
	
	protected override void useRadar() {
		base.useRadar();
		
		MiniMap.current.showOtherPlayers(getRadarDuration());
	}
	
	/// <summary>
	/// Casts from 1 unit above the position straight down. A hit closer than 1.01 means ground lies
	/// within about 0.01 below the feet; a hit at 1.0 counts.
	/// </summary>
	bool isOnGround(){
		Ray ray = new Ray(transform.position + new Vector3(0, 1, 0), Vector3.down);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit)){
			if(hit.distance < 1.01f){
				return true;
			}
		}
		return false;
	}
}
