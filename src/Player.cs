/*
 * Represents one character in a match: it owns the character's model, floating name board,
 * equipment, three inventory lists and derived stats, and it applies gameplay commands to them.
 * Lock-step commands arrive through actAsCmd, which drops them for a dead player and otherwise
 * dispatches each action to a serverPush_ handler. Those handlers change slots through the
 * sync*Slot methods. Each sync call then runs updateProperty, which rebuilds hpMax and speed from
 * skin, armor, rune and buff tables. Lists and the name board are built in Awake before Start
 * loads the model, and OnDestroy removes the player from the scene's players dictionary and from
 * any hide point.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;


public class Player : MonoBehaviour {
	/// <summary>
	/// Key of this player in MainSceneController.players, removed under this key in OnDestroy. It
	/// is also compared with UserData.current.userId to detect the local user's own player.
	/// </summary>
	public int 					playerId;
	public int					team;
	/// <summary>
	/// Start only loads a model when this is already set, and the stat getters read its skinId.
	/// </summary>
	public PlayerInfo			playerInfo;
	public CharacterController	ctrl;
	/// <summary>
	/// Lives outside this object's hierarchy as a UI element that follows nameBoardPlaceholder, so
	/// OnDestroy destroys it separately.
	/// </summary>
	public PlayerNameBoard		nameBoard;
	/// <summary>
	/// Created by initModel. The attacking property and all animation calls go through it, so those
	/// throw if it is called before a model exists.
	/// </summary>
	public PlayerModel			model;
	public MainSceneController	sceneCtrl;
	protected GameObject 		uiCamera;
	/// <summary>
	/// Empty child that sets the head height the name board tracks; createNameBoard puts it 2.5
	/// units above the pivot.
	/// </summary>
	public GameObject			nameBoardPlaceholder;
	
	/// <summary>
	/// Component added to the weapon model by equipWeapon. The fist weapon also fills this field,
	/// so hasWeapon is needed to tell a real weapon apart.
	/// </summary>
	public Weapon				weapon;
	public Helmet				helmet;
	public BreastPlate			breastPlate;
	/// <summary>
	/// Unlike the other armor pieces, this component sits on the player object itself rather than
	/// on a model part.
	/// </summary>
	public Cuish				cuish;
	public Boot					boot;
	
	/// <summary>
	/// Zero means not yet initialised; calculateHpMax treats that as the first run and fills hp to
	/// the maximum.
	/// </summary>
	public int					hpMax;
	public int					hp;
	/// <summary>
	/// Derived value rebuilt by calculateMoveSpeed from baseSpeed, armor, buffs, debuffs and
	/// carried weight; direct writes are overwritten on the next updateProperty.
	/// </summary>
	public float				speed;
	public const float			baseSpeed	= 5f;
	/// <summary>
	/// Incremented on the killer by the victim's killed method and reset in prepareNewGame.
	/// </summary>
	public int 					killCnt;
	/// <summary>
	/// Fixed-length list of consumableSlotNum entries; an empty slot has propId 0 and cnt 0.
	/// </summary>
	public List<PropInfo>		consumableSlots;
	/// <summary>
	/// Four slots indexed by armor classify; an empty slot holds that classify's placeholder id
	/// with cnt 1 instead of 0.
	/// </summary>
	public List<PropInfo>		armorSlots;
	public List<PropInfo>		weaponSlots;
	/// <summary>
	/// Read by every stat getter but never filled in this class, so it must be set before
	/// updateProperty or any getter runs.
	/// </summary>
	public List<PropInfo>		runeSlots;
	/// <summary>
	/// Created and cleared by initInventory; nothing else in this class reads it.
	/// </summary>
	public Dictionary<int, float>	intervalDict;
	/// <summary>
	/// Non-null while the player is inside a hide point; updateRendererAlpha uses it to pick
	/// visibility, and OnDestroy removes the player from its hiddenPlayers.
	/// </summary>
	public HidePoint			hidePoint;				// 藏身点
	
	/// <summary>
	/// Each entry's moveSlow scales speed down in calculateMoveSpeed.
	/// </summary>
	public List<Debuff>			debuffList = new List<Debuff>();
	/// <summary>
	/// Summed by the hp, dodge, critical, immortal, heal, thorns and vampire getters and multiplied
	/// into speed.
	/// </summary>
	public List<Buff>			buffList = new List<Buff>();
	/// <summary>
	/// Set by enterSneak and cleared by exitSneak; isSneak also requires the component to still be
	/// enabled.
	/// </summary>
	private Skill_Sneak			skillSneak;

	/// <summary>
	/// Loop bounds for the slot searches and index checks, which rely on initInventory having built
	/// lists of exactly these lengths.
	/// </summary>
	public readonly int			consumableSlotNum = 3;
	public readonly int			equipmentSlotNum = 4;
	public readonly int			weaponSlotNum = 3;
	
	
	/// <summary>
	/// Derived from the model's animation state and not from any stored flag, so it needs a model
	/// to exist.
	/// </summary>
	public bool attacking { 
		get { 
			return model.isPlayingAttack();
		}
	}
	

	
	
	/// <summary>
	/// Builds the name board and the empty inventory in Awake so other objects can use them in
	/// their own Start, before this object's Start loads the model.
	/// </summary>
	protected virtual void Awake() {
		uiCamera		= UICamera.mainCamera.gameObject;
		ctrl			= GetComponent<CharacterController>();
		sceneCtrl		= MainSceneController.current;
		
		createNameBoard();
		
		initInventory();
	}
	
	
	// Use this for initialization
	protected virtual void Start () {
		// A player with no info gets no model, and later calls that touch model would then fail.
		if(null == playerInfo) {
			return;
		}
		initModel(playerInfo.skinId);
	}
	
	
	// Update is called once per frame
	protected virtual void Update () {
		// Base behaviour only stops when the game is not ongoing; overriding classes can call this
		// and add per-frame work after it.
		if(MainSceneController.current.gameStatus != kGameStatus.ongoing) {
			return;
		}
	}
	
	
	
	protected virtual void OnEnable() {
		
	}
	
	
	protected virtual void OnDisable() {

	}
	
	
	
	
	/// <summary>
	/// Undoes every registration this player holds in other objects. A kill (3 s delay) and the
	/// exitGame command both end here through Destroy.
	/// </summary>
	protected virtual void OnDestroy() {
		if(null != nameBoard) {
			Destroy(nameBoard.gameObject);
		}
		if(null != sceneCtrl) {
			sceneCtrl.players.Remove( playerId );
		}
		if(null != hidePoint) {
			hidePoint.hiddenPlayers.Remove( this );
		}
		
		NotificationCenter.DefaultCenter().removeObserver( this );
	}
	
	
	
	
	
	/// <summary>
	/// Replaces any existing model with a new one from the asset bundle, parented under this player
	/// and named "Model", with a PlayerModel component that links back here. If the prefab fails to
	/// load, the old model has already been destroyed and nothing replaces it.
	/// </summary>
	public void initModel(int modelId, int color=1) {
		if(null != model) {
			Destroy (model.gameObject);
		}
		
		GameObject modelPrefab = CommonUI.loadCharacterModelFromAssetBundle(modelId, color);
		if(null == modelPrefab) {
			return;
		}
		
		GameObject go = Instantiate(modelPrefab);
		go.name = "Model";
		
		CommonUI.addChild(gameObject, go);
		
		model = go.AddComponent<PlayerModel>();
		model.player = this;
		model.modelId = modelId;
		model.skinColor = color;
	}
	
	
	/// <summary>
	/// The board is a UI element and cannot be a child of the 3D object, so it is told to follow an
	/// invisible child placed 2.5 units up.
	/// </summary>
	protected void createNameBoard() {
		nameBoardPlaceholder = new GameObject("NameBoardPlaceholder");
		CommonUI.addChild( 
			gameObject,
			nameBoardPlaceholder );
		
		nameBoardPlaceholder.transform.localPosition		= new Vector3( 0f, 2.5f, 0f );
		
		nameBoard			= CommonUI.createUI<PlayerNameBoard>(
			null,
			null );
		nameBoard.name		= string.Format( "NameBoard_{0}", 
			gameObject.name );
		nameBoard.owner		= this;
		
		CommonUI.uiFollowObj( nameBoard.gameObject, 
			nameBoardPlaceholder );
	}
	
	
	/// <summary>
	/// The follow target is set again after moving the placeholder so the board picks up the new
	/// height.
	/// </summary>
	public void adjustNameBoardHeight(float height) {
		if( nameBoardPlaceholder != null ) {
			nameBoardPlaceholder.transform.localPosition		= new Vector3( 0f, height, 0f );
			CommonUI.uiFollowObj( nameBoard.gameObject, 
				nameBoardPlaceholder );
		}
	}

	
	
	
	
	
	
	
	
	
	//------------------------------------------------------------
	// 角色朝向目标
	//------------------------------------------------------------
	public void lookAt(Transform target) {
		// Zeroing y keeps the character upright and turns it only about the vertical axis, even
		// when the target stands higher or lower.
		Vector3 lookAtPos = target.position - transform.position;
		lookAtPos.y = 0;
		transform.forward = lookAtPos;
	}
	
	
	
	
	
	




	

	
	/// <summary>
	/// Removes all four armor pieces, gives back the same weapon id that takeOffWeapon uses,
	/// recalculates stats and clears the kill count. The inventory lists are not reset here.
	/// </summary>
	public void prepareNewGame() {
		// 卸下所有的装备
		takeOffHelmet();
		takeOffBreastPlate();
		takeOffCuish();
		takeOffBoot();
		// 装备拳头
		equipWeapon(210000);
		
		// 更新属性
		updateProperty();
		
		killCnt = 0;
	}
	
	
	
	
	//==========================================================
	//
	//	角色共有的行为
	//
	//==========================================================
	//----------------------------------------------------------
	// 受伤
	//----------------------------------------------------------
	public virtual bool hurt(int damage, Player byPlayer, bool miss, bool critical) {
		// Returns true only on the hit that takes hp from positive to zero or below; a player
		// already at 0 or less ignores further hits and reports false.
		bool isKilled = false;
		if(hp <= 0)		return isKilled;
		
		if(miss) {
			//---------------------
			// 闪避
			//---------------------
			nameBoard.showDodge();
		}else {
			// Positive damage hurts, negative damage heals and zero just shows a 0. Example: hp
			// 100 and damage 150 give hp -50, killed runs and the method returns true; hp 1900,
			// hpMax 2000 and damage -300 give 2200, clamped to 2000, with 300 shown.
			if( damage >0 ) {
				//---------------------
				// 受到伤害
				//---------------------
				hp				-= damage;
				// The hurt animation plays only when the player survives, because killed already
				// starts the death animation.
				if(hp <= 0) {
					//---------------------
					// 逻辑上被杀死
					//---------------------
					killed( byPlayer );
					isKilled 		= true;
				}else {
					//---------------------
					// 动画上的受伤
					// 死亡没有动画
					//---------------------
					model.hurt();
				}
				
				showHurtEffect();
				
				if(critical) {
					//---------------------
					// 暴击
					//---------------------
					nameBoard.showCriticalDamage(damage);
				}else {
					//---------------------
					// 显示头顶血条
					//---------------------
					nameBoard.showNormalDamage(damage);
				}
				
			}else if(damage <0) {
				//---------------------
				// 治疗
				//---------------------
				hp				-= damage;
				if( hp > hpMax ) {
					hp			= hpMax;
				}
				
				nameBoard.showHeal(-damage);
				
			}else {
				nameBoard.showNormalDamage(0);
			}
			
			// 破坏潜行
			exitSneak();
		}
		
		return isKilled;
	}
	
	
	//----------------------------------------------------------
	// 被击杀
	//----------------------------------------------------------
	protected virtual void killed(Player byPlayer) {
		// Colliders are turned off at once so the corpse stops blocking movement and hits during
		// the 3 s before the object is destroyed. byPlayer is null for gas deaths, so nobody's
		// kill count grows and the panel gets a null killer.
		model.die();
		
		Collider[] colliders =  GetComponentsInChildren<Collider>();
		foreach(Collider c in colliders) {
			c.enabled			= false;
		}
		
		//---------------------
		// 3秒后移除
		//---------------------
		Destroy (gameObject, 3f);
		
		// 被谁杀死
		if(null != byPlayer) {
			byPlayer.killCnt ++;
		}
		
		// 显示击杀信息面板
		PlayerKilledPanel	panel	= CommonUI.createUI<PlayerKilledPanel>();
		panel.killedPlayer			= this;
		panel.byPlayer				= byPlayer;
		CommonUI.addChild( sceneCtrl.killBoard.gameObject,
			panel.gameObject );
		// New kill messages go to the top of the kill board, and Reposition lays the list out
		// again.
		panel.transform.SetAsFirstSibling();
		sceneCtrl.killBoard.Reposition();
	}
	
	
	/// <summary>
	/// Stopping plays the death pose instead of idle when hp is at or below 0, so a dead character
	/// does not stand back up.
	/// </summary>
	public void setMoving(bool val) {
		if( val ) {
			model.walk();
		}else {
			if(hp <=0 ) {
				model.die();
			}else {
				model.idle();
			}
		}
	}
	
	
	/// <summary>
	/// Only one hit effect plays at a time: while a child named "HurtEffect" still exists (for its
	/// 0.5 s life), new hits add none.
	/// </summary>
	private void showHurtEffect() {
		// 不允许重复上一个没结束的
		if(null != gameObject.transform.Find("HurtEffect")) {
			return;
		}

		GameObject gobj			= CommonUI.loadPrefabFromAssetBundle("Effects", "EnemyHitEffect");
		if(null == gobj) {
			return;
		}
		
		GameObject effobj	= Instantiate(gobj);
		effobj.name					= "HurtEffect";
		CommonUI.addChild( gameObject,
			effobj );
		effobj.transform.localPosition = new Vector3( 0, 1, 0 );
		
		Destroy( effobj, 0.5f );
	}
	
	
	// 播放连杀特效
	public void showComboEmotion() {
		// The effect is parented to the name board so it appears over the head, and it is removed
		// after 2.5 s.
		GameObject go			= CommonUI.createUI("ComboEmotion", nameBoard.gameObject );
		Destroy( go, 2.5f );
	}
	
	
	
	
	// 碰墙滑动法
	// 当本次移动会撞墙的时候，计算出一个更合适的位移量。
	public Vector3 adjustMoveOffset(Vector3 offset) {
		// 沿墙移动(向量垂直) 这样移动很顺滑
		RaycastHit hit;
		// Slides along walls. The cross product of the hit normal and up is a horizontal vector
		// along the wall, scaled to the full offset length. Example: offset (1,0,1) into a wall
		// with normal (-1,0,0) gives (0,0,-1.414); its angle to the offset is 135°, so it is
		// flipped to (0,0,1.414). If the slide is blocked too, the move becomes zero.
		Vector3 newOffset		= offset;
		
		if( willMoveToObstacle(offset, out hit) ) {
			// 沿着墙的方向平移，与墙面平行
			newOffset			= Vector3.Cross(
				hit.normal.normalized, 
				Vector3.up
			) * offset.magnitude;
			
			// 确保与offset的方向是一致的
			float newAngle		= Vector3.Angle(newOffset, offset);
			if(newAngle > 90f) {
				newOffset		= -newOffset;
			}
	
			// 通过修改过的位移量，向量，进行碰撞测试
			if(willMoveToObstacle(newOffset, out hit) ){
				// 无法成功移动，保持静止不动
				newOffset		= Vector3.zero;
			}
		}
		
		return newOffset;
	}

	
	// 转换为胶囊体射线检查
	public bool willMoveToObstacle( Vector3 offset, 
		out RaycastHit hit ) 
	{
		// Sweeps the player's CapsuleCollider along the offset for its full length against the
		// Environment, Default and MapEdge layers only. The capsule's end-sphere centres sit
		// radius + 0.1 above the pivot and height − radius − 0.1 above it; with height 2 and
		// radius 0.5 that is 0.6 and 1.4.
		CapsuleCollider cc	= GetComponent<CapsuleCollider>();
		
		float ccHeight		= cc.height;
		float ccRadius		= cc.radius;
		
		Vector3 pointBottom	= transform.position + new Vector3(0, ccRadius+0.1f, 0);
		Vector3 pointTop	= transform.position + new Vector3(0, ccHeight-ccRadius-0.1f, 0);
		int env_layer		= 1 << LayerMask.NameToLayer ("Environment");
		env_layer			|= 1 << LayerMask.NameToLayer ("Default");
		env_layer			|= 1 << LayerMask.NameToLayer ("MapEdge");
		
		if (Physics.CapsuleCast (pointBottom, pointTop, ccRadius, 
			offset, out hit, offset.magnitude, env_layer)) {
			return true;
		}
		
		return false;
	}
	
	
	// 修改角色颜色
	public void changeRendererColor(string colorStr) {
		// Each material with a _Color gets the parsed 24-bit colour but keeps its current alpha,
		// so sneak or hide transparency survives a recolour. Reading renderer.materials gives
		// per-renderer instances, so shared assets are not edited.
		Renderer[] renderers			= GetComponentsInChildren<Renderer>();
		if(null != renderers) {
			foreach(Renderer renderer in renderers) {
				foreach(Material material in renderer.materials) {
					if( material.HasProperty("_Color") ) {
						Color c = NGUIText.ParseColor24( colorStr, 0 );
						c.a = material.GetColor("_Color").a;
						material.SetColor("_Color", c );
					}
				}
			}
		}
	}
	
	
	// 修改角色透明度
	public void changeRendererAlpha(float a) {
		// Sets only the alpha of every _Color material under this object, weapon and armor models
		// included, and leaves RGB as it is.
		Renderer[] renderers			= GetComponentsInChildren<Renderer>();
		if(null != renderers) {
			foreach(Renderer renderer in renderers) {
				foreach(Material material in renderer.materials) {
					if( material.HasProperty("_Color") ) {
						Color c		= material.GetColor("_Color");
						c.a			= a;
						material.SetColor("_Color", c );
					}
				}
			}
		}
	}
	
	
	// 更新角色透明度
	public void updateRendererAlpha() {
		// 潜行中
		if( isSneak() ) {
			// Sneaking takes priority over hide points. The local user sees their own sneaking
			// character at half alpha, and every other player's instance is fully invisible.
			if( playerId == UserData.current.userId ) {
				changeRendererAlpha(0.5f);
			}else {
				changeRendererAlpha(0f);
			}
			return;
		}
		// 在藏身点中
		if(null != hidePoint) {
			// 本人
			if( playerId == UserData.current.userId ) {
				changeRendererAlpha(0.5f);
			}else {
				// In a hide point, another player stays visible at half alpha only to a local user
				// who is hiding in the same hide point; other viewers see nothing.
				if(hidePoint.hiddenPlayers.Contains( Character.current )) {
					changeRendererAlpha(0.5f);
				}else {
					changeRendererAlpha(0f);
				}
			}
		}else {
			// Outside a hide point and not sneaking, the player is fully opaque. This is why
			// equipping calls this again: new model parts start at their own material alpha.
			changeRendererAlpha(1f);
		}
	}
	
	
	
	// 获取与自己最近的玩家
	public Player findNearestPlayer(float range) {
		// Starts with range as the best distance and only accepts strictly closer players, so
		// someone exactly at range does not count. Skips itself and dead players, and returns null
		// when nobody qualifies.
		Player nearest			= null;
		float newRange			= range;
	
		foreach(Player p in MainSceneController.current.players.Values ) {
			if( p.playerId == playerId )	continue;
			if( p.hp <= 0 )		continue;
			
			float dis			= Vector3.Distance(transform.position, p.transform.position);
			if(dis < newRange) {
				newRange		= dis;
				nearest			= p;
			}
		}
		
		return nearest;
	}
	
	
	//==========================================================
	// 
	// 装备相关
	// 
	//==========================================================
	public virtual void equipWeapon(int weaponId) {
		// The weapon model is created first; its info decides whether a ranged or a melee
		// component is attached. For any other weapon type no component is added, and the lines
		// after the switch write to whatever weapon already holds.
		GameObject go		= model.initWeaponModel( weaponId );
		if(null == go)		return;
		
		WeaponInfo info		= new WeaponInfo( weaponId );
		switch(info.weaponType) {
		case kWeaponType.range:
			weapon = go.AddComponent<RangeWeapon>();
			break;
		case kWeaponType.melee:
			weapon = go.AddComponent<MeleeWeapon>();
			break;
		default:
			break;
		}
		
		weapon.info			= info;
		weapon.owner		= this;
	}
	
	
	
	public void equipArmor(int armorId) {
		// The armor table's classify value picks the slot-specific equip method; an unknown
		// classify equips nothing.
		int nClassify		= CSVManager< ArmorManager >.sharedManager().getClassify(armorId);
		switch ( (kArmorClassify)nClassify ) {
		case kArmorClassify.helmet:
			equipHelmet( armorId );
			break;
		case kArmorClassify.breastPlate:
			equipBreastPlate( armorId );
			break;
		case kArmorClassify.cuish:
			equipCuish( armorId );
			break;
		case kArmorClassify.boot:
			equipBoot( armorId );
			break;
		default:
			break;
		}
	}
	
	
	
	/// <summary>
	/// The Helmet component lives on the model object, so takeOffHelmet removes the visual and the
	/// data together by destroying that object.
	/// </summary>
	public void equipHelmet(int armorId) {
		GameObject modelObj		= model.initHelmetModel( armorId );
		if(null == modelObj)		return;
		
		helmet					= modelObj.AddComponent<Helmet>();
		helmet.info				= new ArmorInfo( armorId );
		helmet.owner			= this;
	}
	
	
	
	public void equipBreastPlate(int armorId) {
		GameObject modelObj		= model.initBreastPlateModel( armorId );
		if(null == modelObj)		return;
		
		breastPlate				= modelObj.AddComponent<BreastPlate>();
		breastPlate.info		= new ArmorInfo( armorId );
		breastPlate.owner		= this;
	}
	
	
	/// <summary>
	/// No model is created here; the component goes on the player object, and takeOffCuish destroys
	/// just that component.
	/// </summary>
	public void equipCuish(int armorId) {
		cuish					= gameObject.AddComponent<Cuish>();
		cuish.info				= new ArmorInfo( armorId );
		cuish.owner				= this;
	}
	
	
	/// <summary>
	/// Needs exactly two boot objects, left then right, and otherwise equips nothing. The Boot
	/// component sits on the left one, so destroying both in takeOffBoot also removes the
	/// component.
	/// </summary>
	public void equipBoot(int armorId) {
		GameObject[] modelObjs	= model.initBootModel( armorId );
		if(null == modelObjs || modelObjs.Length != 2)		return;
		
		boot					= modelObjs[0].AddComponent<Boot>();
		boot.info				= new ArmorInfo( armorId );
		boot.owner				= this;
		boot.left	 			= modelObjs[0];
		boot.right				= modelObjs[1];
	}
	
	
	
	// 卸下武器，装备拳头
	public void takeOffWeapon() {
		equipWeapon( 210000 );
	}
	
	// 卸下头盔
	public void takeOffHelmet() {
		if(null != helmet) {
			Destroy( helmet.gameObject );
			helmet				= null;
		}
	}
	
	// 卸下胸甲
	public void takeOffBreastPlate() {
		if(null != breastPlate) {
			Destroy( breastPlate.gameObject );
			breastPlate			= null;
		}
	}
	
	// 卸下护腿
	public void takeOffCuish() {
		Destroy( cuish );
		cuish					= null;
	}
	
	// 卸下靴子
	public void takeOffBoot() {
		if(null != boot) {
			Destroy( boot.left );
			Destroy( boot.right );
			boot					= null;
		}
	}
	
	
	
	// 判断是否装备了武器
	public bool hasWeapon() {
		// The fist weapon still fills weapon, but its classify is none, so it counts as having no
		// weapon.
		if(null == weapon)			return false;
		if(kWeaponClassify.none == weapon.info.classify)	return false;		// 拳头
		
		return true;
	}

	
	
	
	//==========================================================
	// 
	// 背包栏相关
	// 
	//==========================================================
	
		
	//----------------------------------------------------------
	// 初始化自己的背包格子
	//----------------------------------------------------------
	private void initInventory() {
		// Each list is created if missing and then cleared, so calling this again resets the
		// contents without replacing list objects that others may hold.
		if(null == consumableSlots)			consumableSlots	= new List<PropInfo>();
		consumableSlots.Clear();
		for(int i=0; i<consumableSlotNum; ++i) {
			consumableSlots.Add( new PropInfo(0, 0) );
		}
		
		
		
		if(null == armorSlots)				armorSlots		= new List<PropInfo>();
		armorSlots.Clear();
		// The order helmet, breast plate, cuish, boot must match the kArmorClassify numbering,
		// because findPickableArmorSlot uses the classify value directly as the index.
		armorSlots.Add( new PropInfo((int)kPropId.emptyHelmet, 1) );
		armorSlots.Add( new PropInfo((int)kPropId.emptyBreastPlate, 1) );
		armorSlots.Add( new PropInfo((int)kPropId.emptyCuish, 1) );
		armorSlots.Add( new PropInfo((int)kPropId.emptyBoot, 1) );
		
		
		if(null == intervalDict)			intervalDict	= new Dictionary<int, float>();
		intervalDict.Clear();
		
		
		
		if(null == weaponSlots)				weaponSlots		= new List<PropInfo>();
		weaponSlots.Clear();
		for(int i=0; i<weaponSlotNum; ++i) {
			weaponSlots.Add( new PropInfo(0, 0) );
		}
	}

	
	
	//----------------------------------------------------------
	// 找到第一个空的消耗品格子
	//----------------------------------------------------------
	public int findEmptyConsumableSlot(out PropInfo emptySlot) {
		// Returns the index and object of the lowest slot with propId 0, or -1 and null when every
		// slot is taken.
		int retIdx				= -1;
		emptySlot				= null;
		for(int i=0; i<consumableSlotNum; ++i) {
			PropInfo pi			= consumableSlots[i];
			if(pi.propId == 0) {
				emptySlot		= pi;
				retIdx			= i;
				break;
			}
		}
		return retIdx;
	}
	
	
	//-----------------------------------------------------------
	// 找到第一个能捡取的格子 ( 相同道具+堆叠未满，优先选择 ) 
	//-----------------------------------------------------------
	public int findPickableConsumableSlot(PropInfo propInfo, out PropInfo pickableSlot) {
		// A stack of the same item wins only if the combined count fits pileLimit. Example:
		// pileLimit 5 with 3 held accepts a pickup of 2 but not 3; the pickup of 3 falls through
		// to the first empty slot, or -1 if none.
		int retIdx				= -1;
		pickableSlot			= null;
		for(int i=0; i<consumableSlotNum; ++i) {
			PropInfo pi			= consumableSlots[i];
			if( pi.propId == propInfo.propId 
				&& (pi.cnt + propInfo.cnt <= pi.pileLimit) ) 
			{
				pickableSlot	= pi;
				retIdx			= i;
				break;
			}
		}
		
		// 如果没有已经拥有的格子或堆叠已满 可以捡取，找到一个空的位置
		if(retIdx < 0) {
			retIdx				= findEmptyConsumableSlot( out pickableSlot );
		}
		
		return retIdx;
	}
			
	
	
	//----------------------------------------------------------
	// 找到第一个空的武器位置
	//----------------------------------------------------------
	public int findEmptyWeaponSlot(out PropInfo emptySlot) {
		int retIdx				= -1;
		emptySlot				= null;
		for(int i=0; i<weaponSlotNum; ++i) {
			PropInfo pi			= weaponSlots[i];
			if(pi.propId == 0) {
				emptySlot		= pi;
				retIdx			= i;
				break;
			}
		}
		return retIdx;
	}
	
	
	//----------------------------------------------------------
	// 找到一个可捡取的武器位置
	//	优先级:相同武器+堆叠未满 > 空
	//----------------------------------------------------------
	public int findPickableWeaponSlot(PropInfo propInfo, out PropInfo pickableSlot) {
		// Same rule as for consumables: stack onto the same weapon while the count (ammo) stays
		// within pileLimit, otherwise take the first empty slot.
		int retIdx				= -1;
		pickableSlot			= null;
		for( int i=0; i<weaponSlotNum; ++i) {
			PropInfo pi			= weaponSlots[i];
			if( pi.propId == propInfo.propId
			   && ( pi.cnt + propInfo.cnt <= pi.pileLimit) )
			{
				pickableSlot	= pi;
				retIdx			= i;
				break;
			}
		}
		
		//如果没有已经拥有的格子或堆叠已满 可以捡取，找到一个空的位置
		if(retIdx < 0) {
			retIdx				= findEmptyWeaponSlot( out pickableSlot );
		}
		
		return retIdx;
	}
	
	
	//----------------------------------------------------------
	// 找到当前装备的武器位置
	//----------------------------------------------------------
	public int findEquippingWeaponSlot(out PropInfo equippingSlot) {
		// The loop does not break, so if more than one slot were flagged, the last one would be
		// returned; -1 and null mean nothing is flagged.
		int retIdx				= -1;
		equippingSlot			= null;
		for( int i=0; i<weaponSlotNum; ++i) {
			PropInfo pi			= weaponSlots[i];
			if( pi.equipping ) {
				equippingSlot	= pi;
				retIdx			= i;
			}
		}
		
		return retIdx;
	}
	
	
	//----------------------------------------------------------
	// 找到一个可捡取的防具位置
	// 只有该类型的格子为空时才能捡取
	//----------------------------------------------------------
	public int findPickableArmorSlot(PropInfo propInfo, out PropInfo pickableSlot) {
		// 类型就是索引位置
		int classify			= CSVManager<ArmorManager>.sharedManager().getClassify( propInfo.propId );
		// The classify value is the slot index. An armor piece can be picked only when that slot
		// still holds its empty placeholder id, so a second helmet is refused while one is worn.
		int slotIdx				= classify;
		
		PropInfo pi				= armorSlots[slotIdx];
		
		// 联合判断该防具的格子是否是空的
		if( pi.propId == ArmorInfo.getEmptyArmorId((kArmorClassify)classify) ) {
			pickableSlot		= pi;
			return slotIdx;
		}
		
		pickableSlot			= null;
		return -1;
	}
	
	
	
	
	
	//==========================================================
	// 
	// 服务器推送过来的行为
	// 
	//==========================================================
	//----------------------------------------------------------
	// 捡起补给
	//----------------------------------------------------------
	private void serverPush_pickSupply(Supply supply) {
		// Armor types go to the armor path, weapons to the weapon path, and consumables plus any
		// unknown type to the consumable path. The local user's inventory guide is shown
		// afterwards, whether or not the pickup found a slot.
		if(null == supply)	return;
		
		kPropType propType	= supply.info.propType;
		
		switch( propType ) {
		case kPropType.helmet:
		case kPropType.breastPlate:
		case kPropType.cuish:
		case kPropType.boot:
			//--------------------
			// 捡起防具
			//--------------------
			pickSupply_armor( supply );
			break;
		case kPropType.weapon:
			//--------------------
			// 捡起武器
			//--------------------
			pickSupply_weapon ( supply );
			break;
		//--------------------
		// 捡起消耗品
		//--------------------
		case kPropType.consumable:
		default:
			pickSupply_other ( supply );
			break;
		};
		
		if( playerId == UserData.current.userId ) {
			if( !Guider.current.isGuideCompleted(Guider.kGuideId.inventory) ) {
				Guider.current.showGuidePanel(Guider.kGuideId.inventory);
			}
		}
	}
	
	
	// 捡消耗品
	private void pickSupply_other(Supply supply) {
		// The new count adds the slot's current count, which is 0 for an empty slot. Example: 2
		// potions held plus 1 picked gives 3. If no slot fits, the supply stays on the ground
		// untouched.
		PropInfo slot			= null;
		int slotIdx				= findPickableConsumableSlot( supply.info, out slot );
		
		if(null == slot)	return;
		
		int propId				= supply.info.propId;
		int propCnt				= slot.cnt + supply.info.cnt;
		
		syncConsumableSlot( slot, propId, propCnt );
		
		updateProperty();
		
		Destroy( supply.gameObject );
		
		// 播放声音
		if( CommonUI.isObjectInView(gameObject) ) {
			AudioPlayer.current.playSound( "PickSupply", 0.3f );
		}
	}
	
	
	
	// 捡武器
	private void pickSupply_weapon(Supply supply) {
		// After storing the weapon, a player holding only fists equips it at once; a player
		// already holding a real weapon just stores it.
		PropInfo slot			= null;
		int slotIdx				= findPickableWeaponSlot( supply.info, out slot );
		
		if(null == slot)	return;
		
		int propId				= supply.info.propId;
		int propCnt				= slot.cnt + supply.info.cnt;
		
		syncWeaponSlot( slot, propId, propCnt );
		
		Destroy( supply.gameObject );
		
		// 自动装备武器
		if(!hasWeapon()) {
			equipWeaponSlot( slot );
		}
		
		// 播放声音
		if( CommonUI.isObjectInView(gameObject) ) {
			AudioPlayer.current.playSound( "PickSupply", 0.3f );
		}
	}
	
	
	
	// 捡防具
	private void pickSupply_armor(Supply supply) {
		PropInfo slot			= null;
		int slotIdx				= findPickableArmorSlot( supply.info, out slot );
		
		if(null == slot)	return;
		
		int propId				= supply.info.propId;
		// The count is not added to the slot's count because the chosen slot was an empty
		// placeholder whose count of 1 is only a marker.
		int propCnt				= supply.info.cnt;
		
		syncArmorSlot( slot, propId, propCnt );
		
		Destroy( supply.gameObject );
		
		// 播放声音
		if( CommonUI.isObjectInView(gameObject) ) {
			AudioPlayer.current.playSound( "PickSupply", 0.3f );
		}
	}
	
	
	//----------------------------------------------------------
	// 同步背包中防具格子的数据
	//	propId>0	填充防具(别人捡起防具)
	//	propId==0	卸下防具(人物死亡时)
	//----------------------------------------------------------
	private void syncArmorSlot(PropInfo slot, int propId, int propCnt) {
		// A positive id and count fill the slot and build the armor model. Otherwise the current
		// piece is removed by its classify and the slot returns to its placeholder id with cnt 1,
		// matching initInventory.
		if(null == slot)		return;
		
		if(propId > 0 && propCnt > 0) {
			// 装备防具
			slot.propId			= propId;
			slot.cnt			= propCnt;
			
			int armorId			= slot.propId;
			equipArmor(armorId);
		}else {
			// 脱下防具
			int nClassify		= CSVManager<ArmorManager>.sharedManager().getClassify( slot.propId );
			switch( (kArmorClassify)nClassify ) {
			case kArmorClassify.helmet:
				takeOffHelmet();
				slot.propId		= (int)kPropId.emptyHelmet;
				break;
			case kArmorClassify.breastPlate:
				takeOffBreastPlate();
				slot.propId		= (int)kPropId.emptyBreastPlate;
				break;
			case kArmorClassify.cuish:
				takeOffCuish();
				slot.propId		= (int)kPropId.emptyCuish;
				break;
			case kArmorClassify.boot:
				takeOffBoot();
				slot.propId		= (int)kPropId.emptyBoot;
				break;
			default:
				break;
			}
			
			slot.cnt			= 1;
		}
		
		// Stats are rebuilt because armor changes hp, defence, speed and weight, and alpha is
		// reapplied so new armor parts match any sneak or hide transparency.
		updateProperty();
		
		updateRendererAlpha();
		
		
		// 刷新背包界面数据
		if(playerId == UserData.current.userId ) {
			InventoryPanel inventory	= MainSceneController.current.inventoryPanel;
			ArmorItem	item			= inventory.findArmorItem( slot );
			if(null != item) {
				item.refresh();
			}
			
			inventory.refreshHeavyLabel();
		}
	}
	
	
	//-----------------------------------------------------------
	// 同步指定的消耗品格子
	//	propId>0 , propCnt>0		捡起道具
	//	propId ==0 || propCnt==0	使用道具
	//-----------------------------------------------------------
	private void syncConsumableSlot(PropInfo slot, int propId, int propCnt) {
		// A positive count stores the given id and count. Zero or less clears the slot to 0/0, so
		// using the last item of a stack empties it.
		if(null == slot)		return;
		
		int oldPropId			= slot.propId;	// 旧的
		
		if(propCnt > 0) {
			// 捡起道具
			slot.propId			= propId;
			slot.cnt			= propCnt;
		}else {
			// 使用道具
			slot.propId			= 0;
			slot.cnt			= 0;
		}
		
		// 重新计算属性
		updateProperty();
		
		// 刷新背包界面数据
		if(  "Me" == gameObject.tag ) {
			InventoryPanel inventory =  MainSceneController.current.inventoryPanel;
			// 同一个道具只刷新一次
			if( oldPropId  ==  slot.propId ) {
				inventory.refreshConsumableItem( slot.propId );
			}else {
				inventory.refreshConsumableItem( oldPropId );
				inventory.refreshConsumableItem( slot.propId );
			}
			inventory.refreshHeavyLabel();
		}
	}
	
	
	//-----------------------------------------------------------
	// 同步指定的武器格子
	//	propId>0 , propCnt>0		捡起武器
	//	propId ==0 || propCnt==0	使用武器
	//-----------------------------------------------------------
	private void syncWeaponSlot(PropInfo slot, int propId, int propCnt) {
		// Clearing the equipped slot falls back to fists before wiping it, so the player is never
		// left holding a weapon whose slot is empty.
		if(null == slot)		return;
		
		if( propCnt > 0 ) {
			// 捡起武器
			slot.propId			= propId;
			slot.cnt			= propCnt;
		}else {
			// 使用武器 ( 当使用的时候，也有可能意味着换武器了 )
			if(slot.equipping) {
				takeOffWeapon();
				slot.equipping	= false;
			}
			
			slot.propId			= 0;
			slot.cnt			= 0;
		}
		
		// 重新计算属性
		updateProperty();
		
		// 刷新背包界面数据
		if(  "Me" == gameObject.tag ) {
			InventoryPanel inventory =  MainSceneController.current.inventoryPanel;
			WeaponItem	item		= inventory.findWeaponItem( slot );
			if(null != item) {
				item.refresh();
			}
			inventory.refreshHeavyLabel();
		}
	}
	
	
	
	
	//----------------------------------------------------------
	// 丢弃消耗品
	//	服务器推送 OR 背包界面消息 共用代码 
	//----------------------------------------------------------
	public void throwConsumableSlot(PropInfo slot) {
		// The supply is spawned before the slot is cleared, because createSupply copies id and
		// count from the slot and would skip an already-emptied slot.
		createSupply( slot );
		
		syncConsumableSlot( slot, 0, 0 );
	}
	
	
	
	
	
	//----------------------------------------------------------
	// 丢弃武器
	//	服务器推送 OR 背包界面消息 共用代码 
	//----------------------------------------------------------
	public void throwWeaponSlot(PropInfo slot) {
		createSupply( slot );
		
		syncWeaponSlot( slot, 0, 0 );
	}
	
	
	//----------------------------------------------------------
	// 丢弃防具
	//	服务器推送 OR 背包界面消息 共用代码 
	//----------------------------------------------------------
	public void throwEquipmentSlot(PropInfo slot) {
		createSupply( slot );
		
		syncArmorSlot( slot, 0, 0 );
	}
	
	//--------------------------------------
	// 通用
	//--------------------------------------
	private void createSupply(PropInfo propInfo) {
		// Empty slots produce nothing. Armor placeholders pass this check because their id and
		// count are non-zero, and a supply is spawned for them.
		if(null == propInfo
		   || propInfo.propId == 0 
		   || propInfo.cnt == 0 ) 
		{
			return;
		}
		
		GameObject go				= ( Resources.Load( "Prefab/Supply" ) as GameObject );
		GameObject supplyObj		= Instantiate( go );
		CommonUI.addChild(
			MainSceneController.current.supplyNode,
			supplyObj );
		supplyObj.transform.position = transform.position + new Vector3(0, 1, 0);
		
		Supply supply = supplyObj.GetComponent<Supply>();
		// The static counter is pre-incremented so each spawned supply gets a new uid.
		supply.uid					= ++ Supply.spawnId;
		supply.info					= new PropInfo( propInfo.propId, propInfo.cnt );
		supply.thrownByPlayer		= true;
		// The copied PropInfo keeps the supply independent of the slot that is cleared right
		// after. It spawns 1 unit above the player and is thrown 3 units to the player's right.
		supply.throwToPos( supplyObj.transform.position + transform.right * 3f );
	}
	
	
	
	
	//--------------------------------------------------------------
	// 佩戴武器
	//	服务器推送 或者 背包界面消息
	//--------------------------------------------------------------
	public void equipWeaponSlot(PropInfo slot) {
		// Does nothing if slot is already the equipped one. Otherwise the old slot's flag is
		// cleared, the new one is flagged and its weapon model is built; the weapon stays in its
		// slot and only the flag moves.
		if(null == slot)		return;
		
		PropInfo equitingSlot = null;
		findEquippingWeaponSlot( out equitingSlot );
		if( slot.Equals( equitingSlot ) ) {
			return;
		}
		
		if(null != equitingSlot) {
			// 把武器装到背包栏中
			equitingSlot.equipping		= false;
		}
		
		slot.equipping		= true;
		equipWeapon( slot.propId );
		
		updateRendererAlpha();
	}
	
	
	/// <summary>
	/// Takes one unit off the stack. Example: at 1 ammo the count goes to 0, syncWeaponSlot clears
	/// the slot and the player falls back to fists.
	/// </summary>
	public void useWeaponSlot(PropInfo slot) {
		if(null == slot)		return;
		syncWeaponSlot( slot, slot.propId, slot.cnt-1 );
	}
	
	
	/// <summary>
	/// The effect runs first and the count drops by one afterwards; unknown ids apply no effect but
	/// are still consumed. Example: 2 bombs become 1, and using the last one empties the slot.
	/// </summary>
	public void useConsumableSlot(PropInfo slot) {
		if(null == slot)		return;
		
		switch( (kPropId)slot.propId ) {
		case kPropId.healPotion:
			//------------------
			// 治疗药水
			//------------------
			useHealPotion();
			break;
		case kPropId.bomb:
			//------------------
			// 炸弹
			//------------------
			useBomb();
			break;
		case kPropId.shield:
			//------------------
			// 盾牌
			//------------------
			useShield();
			break;
		case kPropId.radar:
			//------------------
			// 雷达
			//------------------
			useRadar();
			break;
		case kPropId.speedPotion:
			//------------------
			// 加速药水
			//------------------
			useSpeedPotion();
			break;
		default:
			break;
		}
		
		syncConsumableSlot( slot, slot.propId, slot.cnt-1 );
	}
	
	
	//-------------------------------------
	// 使用加血药水
	//-------------------------------------
	private void useHealPotion() {
		// hp is clamped to hpMax, but the board shows the full heal value. Example: hp 1900, hpMax
		// 2000 and heal 300 give hp 2000, with 300 shown.
		int healVal		= getHealPotionVal();
		
		hp				+= healVal;
		if(hp > hpMax) {
			hp			= hpMax;
		}
		
		nameBoard.showHeal(healVal);
		
		// 补血特效
		GameObject ep	= CommonUI.loadPrefabFromAssetBundle( "Effects", "SupplyHpEffect" );
		if(null != ep) {
			GameObject fx	= Instantiate(ep);
			CommonUI.addChild(gameObject, fx);
			Destroy(fx, 2f);
		}
	}
	
	
	//-------------------------------------
	// 使用炸弹
	//-------------------------------------
	private void useBomb() {
		// Hits within 7 units are issued only from the local user's own instance, through
		// Character.current, against every other player and supply box; other instances only play
		// the effect and sound.
		int dam				= getBombDamage();
		
		// 碰撞影响
		if( playerId == UserData.current.userId ) {
			foreach(Player p in sceneCtrl.players.Values) {
				if( p.Equals(this) )	continue;
				
				if(Vector3.Distance(transform.position, p.transform.position) < 7f) {
					Character.current.hitPlayer(p, 0f, dam);
				}
			}
			
			foreach(SupplyBox sb in sceneCtrl.supplyBoxes) {
				if(Vector3.Distance(transform.position, sb.transform.position) < 7f) {
					Character.current.hitSupplyBox(sb);
				}
			}
		}
		
		// 爆炸特效
		GameObject ep	= CommonUI.loadPrefabFromAssetBundle( "Effects", "SupplyExplodeEffect" );
		if(null != ep) {
			// The explosion is placed in world space and not parented, so it stays where the bomb
			// went off for its 5 s life.
			GameObject fx = Instantiate(ep);
			fx.transform.position = transform.position;
			Destroy(fx, 5f);
		}
		
		// 播放声音
		if( CommonUI.isObjectInView(gameObject) ) {
			AudioPlayer.current.playSound( "UltimateExplosive", 0.3f );
		}
	}
	
	
	//-------------------------------------
	// 使用护盾
	//-------------------------------------
	private void useShield() {
		// The shield is a Buff on a new child object, marked immortal for getShieldDuration
		// seconds; isImmortal reads the immortal flag from buffList.
		GameObject go 			= new GameObject();
		Buff buff				= go.AddComponent<Buff>();
		buff.buffName			= "Shield";
		buff.effectName			= "SupplyShieldEffect";
		buff.target				= this;
		buff.immortal			= true;
		buff.totalTime			= getShieldDuration();
		CommonUI.addChild(gameObject,
			go	);
		
		// 播放声音
		if( CommonUI.isObjectInView(gameObject) ) {
			AudioPlayer.current.playSound( "Shield", 0.3f );
		}
	}
	
	
	//-------------------------------------
	// 使用透视雷达
	//-------------------------------------
	protected virtual void useRadar() {
		// Virtual so subclasses can add the actual radar behaviour; the base version only shows
		// the message with this player's nickname and plays the effect and sound.
		string text		= string.Format(Localization.Get("ui_useRadar", true), playerInfo.nickname );
		ScreenHud.show( text );
		
		GameObject ep	= CommonUI.loadPrefabFromAssetBundle( "Effects", "RadarEffect" );
		if(null != ep) {
			GameObject fx = Instantiate(ep);
			CommonUI.addChild(gameObject, fx);
			Destroy(fx, 2f);
		}
		
		// 播放声音
		if( CommonUI.isObjectInView(gameObject) ) {
			AudioPlayer.current.playSound( "Radar", 0.3f );
		}
	}
	
	//-------------------------------------
	// 使用加速药水
	//-------------------------------------
	protected void useSpeedPotion() {
		// moveFast 0.5 makes calculateMoveSpeed multiply speed by 1.5 while this buff is in
		// buffList.
		GameObject go 			= new GameObject();
		Buff buff				= go.AddComponent<Buff>();
		buff.buffName			= "SpeedPotion";
		buff.effectName			= "RunSmokeEffect";
		buff.target				= this;
		buff.moveFast			= 0.5f;
		buff.totalTime			= getSpeedPotionDuration();
		CommonUI.addChild(gameObject,
			go	);
		
		GameObject ep	= CommonUI.loadPrefabFromAssetBundle( "Effects", "SpeedPotionEffect" );
		if(null != ep) {
			GameObject fx = Instantiate(ep);
			CommonUI.addChild(gameObject, fx);
			Destroy(fx, 2f);
		}
		
		
		// 播放声音
		if( CommonUI.isObjectInView(gameObject) ) {
			AudioPlayer.current.playSound( "GeneratorOn", 0.3f );
		}
	}
	
	
	//==========================================================
	// 
	// 人物属性
	// 
	//==========================================================
	
	//---------------------------------------
	// 总生命值
	//---------------------------------------
	public int getHpMax() {
		// 基础生命值 + 装备加成 + 时装加成
		int hp		= 2000;
		
		// 2000 base plus bonuses from the skin, every armor slot (placeholders included, looked up
		// by id), every rune slot and each buff's hpMaxBonus. The local hp shadows the field of
		// the same name.
		hp			+= CSVManager< SkinManager >.sharedManager().getHp( playerInfo.skinId );
		foreach(PropInfo pi in armorSlots) {
			hp		+= CSVManager< ArmorManager >.sharedManager().getHp( pi.propId );
		}
		foreach(PropInfo pi in runeSlots) {
			hp		+= CSVManager< RuneManager >.sharedManager().getHp( pi.propId );
		}
		foreach(Buff buff in buffList) {
			hp		+= buff.hpMaxBonus;
		}
		
		return hp;
	}
	
	
	//---------------------------------------
	// 通用防御力
	//---------------------------------------
	public float getGeneralDefence() {
		// 基础防御力 + 装备加成 + 时装加成
		float gDef	= 0f;
		
		// Sums the skin, armor slot and rune slot values from their tables, starting from 0; the
		// other defence and penetration getters below follow the same pattern for their own
		// column.
		gDef		+= CSVManager< SkinManager >.sharedManager().getGeneralDefence( playerInfo.skinId );
		foreach(PropInfo pi in armorSlots) {
			gDef	+= CSVManager< ArmorManager >.sharedManager().getGeneralDefence( pi.propId );
		}
		foreach(PropInfo pi in runeSlots) {
			gDef	+= CSVManager< RuneManager >.sharedManager().getGeneralDefence( pi.propId );
		}
		
		return gDef;
	}
	
	
	//---------------------------------------
	// 近身防御
	//---------------------------------------
	public float getMeleeDefence() {
		// 基础防御力 + 装备加成 + 时装加成
		float mDef	= 0f;
		
		mDef		+= CSVManager< SkinManager >.sharedManager().getMeleeDefence( playerInfo.skinId );
		foreach(PropInfo pi in armorSlots) {
			mDef	+= CSVManager< ArmorManager >.sharedManager().getMeleeDefence( pi.propId );
		}
		foreach(PropInfo pi in runeSlots) {
			mDef	+= CSVManager< RuneManager >.sharedManager().getMeleeDefence( pi.propId );
		}
		
		return mDef;
	}
	
	
	//---------------------------------------
	// 远程防御
	//---------------------------------------
	public float getRangeDefence() {
		// 基础防御力 + 装备加成 + 时装加成
		float rDef	= 0f;
		
		rDef		+= CSVManager< SkinManager >.sharedManager().getRangeDefence( playerInfo.skinId );
		foreach(PropInfo pi in armorSlots) {
			rDef	+= CSVManager< ArmorManager >.sharedManager().getRangeDefence( pi.propId );
		}
		foreach(PropInfo pi in runeSlots) {
			rDef	+= CSVManager< RuneManager >.sharedManager().getRangeDefence( pi.propId );
		}
		
		return rDef;
	}
	
	
	//---------------------------------------
	// 通用物理穿透
	//---------------------------------------
	public float getGeneralAp() {
		// 基础物理穿透 + 武器加成 + 时装加成
		float gAp	= 0f;
		
		gAp		+= CSVManager< SkinManager >.sharedManager().getGeneralAp( playerInfo.skinId );
		foreach(PropInfo pi in armorSlots) {
			gAp	+= CSVManager< ArmorManager >.sharedManager().getGeneralAp( pi.propId );
		}
		foreach(PropInfo pi in runeSlots) {
			gAp	+= CSVManager< RuneManager >.sharedManager().getGeneralAp( pi.propId );
		}
		
		return gAp;
	}
	
	
	
	//---------------------------------------
	// 近身物理穿透
	//---------------------------------------
	public float getMeleeAp() {
		// 基础物理穿透 + 武器加成 + 时装加成
		float mAp	= 0f;
		
		mAp		+= CSVManager< SkinManager >.sharedManager().getMeleeAp( playerInfo.skinId );
		foreach(PropInfo pi in armorSlots) {
			mAp	+= CSVManager< ArmorManager >.sharedManager().getMeleeAp( pi.propId );
		}
		foreach(PropInfo pi in runeSlots) {
			mAp	+= CSVManager< RuneManager >.sharedManager().getMeleeAp( pi.propId );
		}
		
		return mAp;
	}
	
	
	
	//---------------------------------------
	// 远程物理穿透
	//---------------------------------------
	public float getRangeAp() {
		// 基础物理穿透 + 武器加成 + 时装加成
		float rAp	= 0f;
		
		rAp		+= CSVManager< SkinManager >.sharedManager().getRangeAp( playerInfo.skinId );
		foreach(PropInfo pi in armorSlots) {
			rAp	+= CSVManager< ArmorManager >.sharedManager().getRangeAp( pi.propId );
		}
		foreach(PropInfo pi in runeSlots) {
			rAp	+= CSVManager< RuneManager >.sharedManager().getRangeAp( pi.propId );
		}
		
		return rAp;
	}
	
	
	//---------------------------------------
	// 闪避比率
	//---------------------------------------
	public float getDodgeRate() {
		// 时装+防具
		float dodge	= 0f;
		
		// Unlike the defence getters, dodge also adds each buff's dodge value.
		dodge		+= CSVManager< SkinManager >.sharedManager().getDodge( playerInfo.skinId );
		foreach(PropInfo pi in armorSlots) {
			dodge	+= CSVManager< ArmorManager >.sharedManager().getDodge( pi.propId );
		}
		foreach(PropInfo pi in runeSlots) {
			dodge	+= CSVManager< RuneManager >.sharedManager().getDodge( pi.propId );
		}
		foreach(Buff buff in buffList) {
			dodge	+= buff.dodge;
		}
		return dodge;
	}
	
	
	//---------------------------------------
	// 暴击比率
	//---------------------------------------
	public float getCriticalRate() {
		// 时装+防具
		float critical	= 0f;
		
		// Critical chance also adds each buff's critical value.
		critical		+= CSVManager< SkinManager >.sharedManager().getCritical( playerInfo.skinId );
		foreach(PropInfo pi in armorSlots) {
			critical	+= CSVManager< ArmorManager >.sharedManager().getCritical( pi.propId );
		}
		foreach(PropInfo pi in runeSlots) {
			critical	+= CSVManager< RuneManager >.sharedManager().getCritical( pi.propId );
		}
		foreach(Buff buff in buffList) {
			critical	+= buff.critical;
		}
		return critical;
	}
	
	
	//---------------------------------------
	// 治疗药水加血值
	//---------------------------------------
	public int getHealPotionVal() {
		// The heal potion base is 300 hp, raised by skin, armor and rune bonuses; the next getters
		// use the same pattern with their own base values.
		int healVal		= 300;
		
		healVal			+= CSVManager< SkinManager >.sharedManager().getHealPotionBonus( playerInfo.skinId );
		foreach(PropInfo pi in armorSlots) {
			healVal		+= CSVManager< ArmorManager >.sharedManager().getHealPotionBonus( pi.propId );
		}
		foreach(PropInfo pi in runeSlots) {
			healVal		+= CSVManager< RuneManager >.sharedManager().getHealPotionBonus( pi.propId );
		}
		
		return healVal;
	}
	
	
	//---------------------------------------
	// 炸弹伤害值
	//---------------------------------------
	public int getBombDamage() {
		int damage		= 500;
		
		damage			+= CSVManager< SkinManager >.sharedManager().getBombDamageBonus( playerInfo.skinId );
		foreach(PropInfo pi in armorSlots) {
			damage		+= CSVManager< ArmorManager >.sharedManager().getBombDamageBonus( pi.propId );
		}
		foreach(PropInfo pi in runeSlots) {
			damage		+= CSVManager< RuneManager >.sharedManager().getBombDamageBonus( pi.propId );
		}
		
		return damage;
	}
	
	
	//---------------------------------------
	// 护盾持续时间值
	//---------------------------------------
	public float getShieldDuration() {
		// Seconds; base 3 plus bonuses, used as the shield buff's totalTime.
		float duration		= 3f;
		
		duration			+= CSVManager< SkinManager >.sharedManager().getShieldDurationBonus( playerInfo.skinId );
		foreach(PropInfo pi in armorSlots) {
			duration		+= CSVManager< ArmorManager >.sharedManager().getShieldDurationBonus( pi.propId );
		}
		foreach(PropInfo pi in runeSlots) {
			duration		+= CSVManager< RuneManager >.sharedManager().getShieldDurationBonus( pi.propId );
		}
		
		return duration;
	}
	
	
	//---------------------------------------
	// 透视雷达持续时间值
	//---------------------------------------
	public float getRadarDuration() {
		float duration		= 3f;
		
		duration			+= CSVManager< SkinManager >.sharedManager().getRadarDurationBonus( playerInfo.skinId );
		foreach(PropInfo pi in armorSlots) {
			duration		+= CSVManager< ArmorManager >.sharedManager().getRadarDurationBonus( pi.propId );
		}
		foreach(PropInfo pi in runeSlots) {
			duration		+= CSVManager< RuneManager >.sharedManager().getRadarDurationBonus( pi.propId );
		}
		
		return duration;
	}
	
	
	//---------------------------------------
	// 加速药水持续时间值
	//---------------------------------------
	public float getSpeedPotionDuration() {
		// Seconds; base 5 plus bonuses, used as the speed potion buff's totalTime.
		float duration		= 5f;
		
		duration			+= CSVManager< SkinManager >.sharedManager().getSpeedPotionDurationBonus( playerInfo.skinId );
		foreach(PropInfo pi in armorSlots) {
			duration		+= CSVManager< ArmorManager >.sharedManager().getSpeedPotionDurationBonus( pi.propId );
		}
		foreach(PropInfo pi in runeSlots) {
			duration		+= CSVManager< RuneManager >.sharedManager().getSpeedPotionDurationBonus( pi.propId );
		}
		
		return duration;
	}
	
	
	
	//---------------------------------------
	// 背包总重量 百分数
	//---------------------------------------
	public int getHeavy() {
		// Adds the heavy value of every slot whose id and count are both positive, across
		// consumables, armor and weapons. calculateMoveSpeed reads the result as a percentage
		// slowdown.
		int heavy		= 0;
		
		foreach(PropInfo pi in consumableSlots) {
			if(pi.propId <= 0)			continue;
			if(pi.cnt <= 0)			continue;
			
			heavy		+= pi.heavy;
		}
		foreach(PropInfo pi in armorSlots) {
			if(pi.propId <= 0)			continue;
			if(pi.cnt <= 0)			continue;
			
			heavy		+= pi.heavy;
		}
		foreach(PropInfo pi in weaponSlots) {
			if(pi.propId <= 0)			continue;
			if(pi.cnt <= 0)			continue;
			
			heavy		+= pi.heavy;
		}
		
		return heavy;
	}
	
	
	
	/// <summary>
	/// True if at least one active buff is marked immortal, such as the shield.
	/// </summary>
	public bool isImmortal() {
		foreach(Buff buff in buffList) {
			if(buff.immortal) {
				return true;
			}
		}
		return false;
	}
	
	
	/// <summary>
	/// The percentages of all active buffs are added together, not combined by multiplying; the
	/// next two getters do the same.
	/// </summary>
	public float getHealByDamage() {
		float healPercent	= 0f;
		
		foreach(Buff buff in buffList) {
			healPercent		+= buff.healByDamage;
		}
		
		return healPercent;
	}
	
	
	public float getThrons() {
		float thronsPercent	= 0f;
		
		foreach(Buff buff in buffList) {
			thronsPercent	+= buff.throns;
		}
		
		return thronsPercent;
	}
	
	
	public float getVampire() {
		float vampirePercent	= 0f;
		
		foreach(Buff buff in buffList) {
			vampirePercent	+= buff.vampire;
		}
		
		return vampirePercent;
	}
	
	
	//----------------------------------------
	// 道具改变会影响到人物属性，需要重新计算
	//----------------------------------------
	public void updateProperty() {
		// 生命值上限
		calculateHpMax();
			
		// 移动速度
		calculateMoveSpeed();
	}
	
	
	//-------------------------------------
	// 计算移动速度
	//-------------------------------------
	private void calculateMoveSpeed() {
		// 在地形上的移速(默认值)
		speed		= Player.baseSpeed;
		
		// Armor adds flat speed, buffs and debuffs multiply it, and weight scales it last.
		// Example: 5 + (-0.5) = 4.5, × 1.5 speed potion = 6.75, × 0.8 for moveSlow 0.2 = 5.4, ×
		// 80/100 at weight 20 = 4.32.
		foreach(PropInfo pi in armorSlots) {
			speed	+= CSVManager< ArmorManager >.sharedManager().getMoveSpeed( pi.propId );
		}
		
		// buff加速
		foreach(Buff buff in buffList) {
			speed	*= ( 1 + buff.moveFast ) ;
		}
		// debuff降速
		foreach(Debuff debuff in debuffList) {
			speed	*= ( 1 - debuff.moveSlow );
		}
		
		// 根据负重进行减速
		speed		= speed * ( 100-getHeavy() ) / 100f;
		// Weight of 100 or more would give zero or negative speed, so the result is clamped at 0.
		if( speed <= 0f ) {
			speed	= 0f;
		}
	}
	
	
	//-------------------------------------
	// 计算生命值
	//-------------------------------------
	private void calculateHpMax() {
		// 基础生命值 + 装备加成 + 时装加成
		int hpMaxVal	= getHpMax();
		
		// 初始化状态
		if((0 == hpMax)) {
			// On the first calculation the player starts at full health.
			hpMax		= hpMaxVal;
			hp			= hpMax;
			return;
		}
		
		// 装备改变而引发的生命值变化
		if( hpMax != hpMaxVal ) {
			// 更新当前的生命值
			// 保持 新的当前生命值/新的生命值上限 = 旧值的比例
			float hpCurPercent	= (float)hp / (float)hpMax;

			hpMax			= hpMaxVal;
			// Keeps the same health fraction, rounded up. Example: 1000/2000 with a new maximum of
			// 2400 gives 1200; 1/2000 with a new maximum of 1800 gives ceil(0.9) = 1, so shrinking
			// the maximum never rounds a living player down to 0.
			hp				= Mathf.CeilToInt(hpMax * hpCurPercent);
		}
	}
	
	
	
	
	
	
	
	//==========================================================
	// 
	// 角色的行为
	// 
	//==========================================================
	
	
	public void actAsCmd(LockStepCmd cmd) {
		// Dead players ignore every command, including exitGame; their object is removed by the
		// delayed Destroy in killed instead.
		if(hp <= 0) {
         		return;			// 已死亡
      	}

		MainSceneController msCtrl	= MainSceneController.current;
		switch( cmd.action ) {
		case kLockStepAction.move:
			// The faceMoveDir bit of the flag decides whether moving also turns the character.
			bool faceMovdir			= (cmd.flag & LockStepCmd.Flag.faceMoveDir) > 0;
			serverPush_move(cmd.offset, faceMovdir );
			break;
		case kLockStepAction.attack:
			serverPush_attack(cmd.offset);
			break;
		case kLockStepAction.hitBox:
			SupplyBox sbox	= msCtrl.findSupplyBox( cmd.targetId );
			if(null != sbox) {
				serverPush_hitSupplyBox( sbox );
			}
			break;
		case kLockStepAction.hitPlayer:
			Player target		= msCtrl.findPlayer( cmd.targetId );
			if(null != target) {
				serverPush_hitPlayer( target, cmd.damage, cmd.flag );
			}
			break;
		case kLockStepAction.pickSupply:
			Supply supply	= msCtrl.findSupply( cmd.targetId );
			if(null != supply) {
				serverPush_pickSupply( supply );
			}
			break;
		case kLockStepAction.useInventory:
			serverPush_useConsumable( cmd.targetId );
			break;
		case kLockStepAction.equipWeapon:
			serverPush_equipWeapon( cmd.targetId );
			break;
		case kLockStepAction.throwConsumable:
			serverPush_throwConsumable( cmd.targetId );
			break;
		case kLockStepAction.throwArmor:
			serverPush_throwEquipment( cmd.targetId );
			break;
		case kLockStepAction.throwWeapon:
			serverPush_throwWeapon( cmd.targetId );
			break;
		case kLockStepAction.hurtByGas:
			serverPush_hurtByGas( cmd.damage );
			break;
		case kLockStepAction.exitGame:
			serverPush_exitGame();
			break;
		case kLockStepAction.faceDirection:
			serverPush_faceDirection( cmd.offset );
			break;
		case kLockStepAction.useSkill:
			serverPush_useSkill( cmd.targetId, cmd.offset );
			break;
		case kLockStepAction.searchEar:
			serverPush_searchEar( cmd.targetId, cmd.cnt, cmd.offset );
			break;
		case kLockStepAction.showEmotion:
			serverPush_showEmotion( cmd.targetId );
			break;
		default:
			break;
		}
	}
	
	
	//-------------------------------------
	// 移动
	//-------------------------------------
	private void serverPush_move(Vector3 offset, bool faceMoveDir) {
		// The offset is applied in world space as-is, without the wall-sliding check; adjusting it
		// is left to whoever built the command.
		setMoving(true);
		transform.Translate (offset, Space.World);
		
		// 面向运动方向
		if(faceMoveDir) {
			// Vertical movement is dropped before turning, and a purely vertical or zero offset
			// leaves the facing unchanged.
			offset.y		= 0;
			if(Vector3.zero != offset) {
				transform.forward		= offset.normalized;
			}
		}
	}
	
	//-------------------------------------
	// 面向
	//-------------------------------------
	private void serverPush_faceDirection(Vector3 dir) {
		dir.y		= 0f;
		transform.forward		= dir.normalized;
	}
	
	//-------------------------------------
	// 停止移动
	//-------------------------------------
	private void serverPush_stopMove() {
		setMoving(false);
	}
	
	
	//-------------------------------------
	// 攻击
	//-------------------------------------
	private void serverPush_attack(Vector3 faceDir) {
		// A zero faceDir keeps the current facing. Attacking breaks sneak, like taking damage
		// does.
		if( null == weapon )	return;
		
		// 转向
		if( faceDir != Vector3.zero) {
			faceDir.y		= 0f;
			transform.forward		= faceDir.normalized;
		}
		
		// 播放动画
		model.attack( weapon.info.classify );
		// 显示特效
		weapon.showAttackEffect();
		
		// 破坏潜行
		exitSneak();
		
		// Each ranged shot uses one unit from the equipped weapon slot, so the last shot empties
		// the slot and switches to fists; melee attacks use nothing up.
		if(weapon.isRangeWeapon()) {
			RangeWeapon rangeWp	= weapon.GetComponent<RangeWeapon>();
			// 射击
			rangeWp.fire();
			// 播放声音
			if( CommonUI.isObjectInView(gameObject) ) {
				AudioPlayer.current.playSound( String.Format("GunShoot_{0}", weapon.info.weaponId), 0.3f );
			}
			
			// 消耗一格的弹药库存
			PropInfo slot			= null;
			int slotIdx				= findEquippingWeaponSlot( out slot );
			useWeaponSlot( slot );
		}else {
			// 播放声音
			if( CommonUI.isObjectInView(gameObject) ) {
				AudioPlayer.current.playSound( String.Format("Weapon_{0}", weapon.info.weaponId), 0.3f );
			}
		}
	}
		
		
	//-------------------------------------
	// 使用背包栏
	//	slot_idx				消耗品格子索引
	//-------------------------------------
	private void serverPush_useConsumable(int slotIdx) {
		// Checks both ends of the range; the equip and throw handlers below check only the upper
		// bound.
		if(slotIdx >= consumableSlotNum || slotIdx < 0) {
			return;
		}

		PropInfo slot			= consumableSlots[slotIdx];
		useConsumableSlot( slot );
	}
	
	//-------------------------------------
	// 装备武器
	// 	服务器推送 
	//	server_slot_idx			武器格子索引
	//	
	//-------------------------------------
	private void serverPush_equipWeapon(int slotIdx) {
		if(slotIdx >= weaponSlotNum) {
			return;
		}
		
		PropInfo slot			= weaponSlots[slotIdx];
		equipWeaponSlot(slot);
	}
	
	//-------------------------------------
	// 丢弃消耗品
	//	slot_idx				消耗品格子索引
	//-------------------------------------
	private void serverPush_throwConsumable(int slotIdx) {
		if(slotIdx >= consumableSlotNum) {
			return;
		}
		
		PropInfo slot			= consumableSlots[slotIdx];
		throwConsumableSlot( slot );
	}
	
	//-------------------------------------
	// 丢弃武器
	//-------------------------------------
	private void serverPush_throwWeapon(int slotIdx) {
		if(slotIdx >= weaponSlotNum) {
			return;
		}
		
		PropInfo slot			= weaponSlots[slotIdx];
		throwWeaponSlot( slot );
	}
	
	//-------------------------------------
	// 丢弃防具
	//-------------------------------------
	private void serverPush_throwEquipment(int slotIdx) {
		if(slotIdx >= equipmentSlotNum) {
			return;
		}
		
		PropInfo slot			= armorSlots[slotIdx];
		throwEquipmentSlot( slot );
	}
	
	
	//---------------------------------------
	// 拾取补给品 
	//---------------------------------------
	private void serverPush_hitSupplyBox(SupplyBox supplyBox) {
		if(null == supplyBox)		return;
		supplyBox.broken();
	}
	
	
	//---------------------------------------
	// 挥舞武器击中其它玩家
	// damage				< 0 表示为目标加血
	// flag					bit0是否闪避	bit1是否暴击
	//---------------------------------------
	private void serverPush_hitPlayer(Player target, int damage, int flag) {
		if(null == target)		return;
		
		// Bit flags from the command decide miss and critical, and the kill result lets the local
		// user's killer take items from the target through searchEar.
		bool miss			= (flag & LockStepCmd.Flag.miss) > 0;
		bool critical		= (flag & LockStepCmd.Flag.critical) > 0;
		bool killed			= target.hurt(damage, this, miss, critical);
		
		// 对方被玩家killed，且玩家为自己
		if( killed && playerId == UserData.current.userId ) {
			// 获得对方身上的提示信息
			Character.current.searchEar( target );
		}
	}
	
	
	//---------------------------------------
	// 被毒气伤害
	//---------------------------------------
	private void serverPush_hurtByGas(int damage) {
		// Gas damage has no attacker, so a gas death credits nobody.
		hurt(damage, null, false, false);
	}
	
	
	//---------------------------------------
	// 玩家退出游戏	
	//---------------------------------------
	private void serverPush_exitGame() {
		// OnDestroy then detaches the player from the scene and any hide point.
		Destroy( gameObject );
	}
	
	
	//---------------------------------------
	// 释放技能
	//---------------------------------------
	private void serverPush_useSkill(int skillId, Vector3 faceDir) {
		// 转向
		if( faceDir != Vector3.zero) {
			faceDir.y		= 0f;
			transform.forward		= faceDir.normalized;
		}
		
		useSkill( skillId );
	}
	
	
	//---------------------------------------
	// 秘技 情报
	//---------------------------------------
	private void serverPush_searchEar(int propId, int cnt, Vector3 pos) {
		// Spawns a supply with the given id and count at the given position; unlike createSupply
		// it is not marked as thrown and is not thrown anywhere.
		GameObject go			= ( Resources.Load( "Prefab/Supply" ) as GameObject );
		GameObject supplyObj	= Instantiate( go );
		CommonUI.addChild(
			MainSceneController.current.supplyNode,
			supplyObj );
		supplyObj.transform.position	= pos;
		
		Supply supply			= supplyObj.GetComponent<Supply>();
		supply.uid				= ++ Supply.spawnId;
		supply.info				= new PropInfo( propId, cnt );
	}
	
	
	//---------------------------------------
	// 显示表情
	//---------------------------------------
	private void serverPush_showEmotion(int emotionId) {
		// An older bubble is removed first so only one emotion shows at a time.
		Transform emotion		= transform.Find("EmotionBubble");
		if( emotion != null ) {
			Destroy( emotion.gameObject );
		}
		
		// The id is padded to two digits, so emotion 3 loads "Emotion_03".
		string mdName			= String.Format("Emotion_{0:d2}", emotionId);
		GameObject md			= CommonUI.loadPrefabFromAssetBundle("Effects", mdName);
		if(null == md) {
			return;
		}
		GameObject go			= Instantiate(md);
		go.name					= "EmotionBubble";
		CommonUI.addChild(
			gameObject,
			go
		);
		Destroy( go, 2.5f );		// 用略高于动画的时间
		
		// 表现跳舞
		if(8 == emotionId) {
			// Emotion 8 also plays the dance animation.
			model.dance();
		}
	}
	
	
	
	
	
	//---------------------------------------
	// 释放技能
	//---------------------------------------
	private void useSkill(int skillId) {
		// The enum name gets its first letter upper-cased and becomes a Resources path, so an enum
		// name like sneak loads Prefab/Skill/Skill_Sneak. The skill starts at the player's
		// position and facing, is not parented, and is given this player as caster before cast
		// runs.
		string text			= ((kSkillId)skillId).ToString();
		string capitalized	= text[0].ToString().ToUpper() + text.Substring(1);	
		string skillName	= String.Format("Skill_{0}", capitalized);
		
		string skillPrefabPath		= String.Format("Prefab/Skill/{0}",skillName);
		Debug.Log (skillPrefabPath);
		
		GameObject go		= Resources.Load(skillPrefabPath) as GameObject;
		GameObject skillObj	= Instantiate(go);
		skillObj.transform.position = transform.position;
		skillObj.transform.forward	= transform.forward;
		
		Skill skill		= skillObj.GetComponent<Skill>();
		skill.caster	= this;
		skill.cast();
	}
	
	
	//==========================================================
	// 
	// 技能状态
	//	隐身
	// 
	//==========================================================
	public bool isSneak() {
		// A sneak skill that has been disabled no longer counts, even while the reference is still
		// held.
		if(null != skillSneak && skillSneak.enabled)	return true;
		return false;
	}
	
	/// <summary>
	/// The skill object is re-parented under the player so it moves with them; exitSneak later ends
	/// it.
	/// </summary>
	public void enterSneak(Skill_Sneak skill) {
		skillSneak		= skill;
		CommonUI.addChild(gameObject, skill.gameObject);
	}
	
	/// <summary>
	/// Called on any non-miss hit and on every attack. end runs before the reference is cleared, so
	/// the skill can finish its own cleanup.
	/// </summary>
	public void exitSneak() {
		if(null != skillSneak) {
			skillSneak.end();
			skillSneak		= null;
		}
	}
	
}
