/*
 * Configures an enemy from per-type table data and handles hits, speed changes and line-of-sight
 * checks against the current character. Awake caches the NavMeshAgent. Start then reads each stat
 * for enemyType from the EnemyManager, sets the agent speed and targets Character.current. When a
 * model exists, Start also builds it and looks up its body, head and fire point. hurtOnce lowers
 * hp and spawns short-lived effects from the Effects asset bundle, and the move-speed methods keep
 * the agent speed at moveSpeed times a multiplier stored in the Animator's MoveSpeed parameter.
 */
using UnityEngine;
using UnityEngine.AI;

public class Enemy : Player {

	public enum kAttackMode : int
	{
		melee = 0,
		bullet
	}
	public enum kMoveMode : int
	{
		walk = 0,
		jump
	}

	public int enemyType;
	public bool isHurting;
	public bool isDying;

	public int level = 0;
	public int modelId = 0;

	public int attackPower;
	public int score;
	public int dropCoin;

	public float attackRange;
	public float attackInterval;
	public float moveSpeed;
	public float height;

	public Transform target;
	public Transform body;
	public Transform head;
	public Transform firePoint;
	public GameObject attackEffect;
	public NavMeshAgent agent;
	public kAttackMode attackMode;
	public kMoveMode moveMode;

	protected override void Awake()
	{
		base.Awake ();
		// Must run before Start, which writes agent.speed.
		agent = GetComponent<NavMeshAgent> ();
	}

	// Use this for initialization
	protected override void Start () 
	{
		EnemyManager mgr = CSVManager<EnemyManager> .sharedManager ();

		float hpMultiplier = 1.0f;
		hpMax = Mathf.FloorToInt(mgr.getHpMax(enemyType) * hpMultiplier);
		hp = hpMax;

		score = mgr.getScore(enemyType);
		dropCoin = Mathf.FloorToInt(mgr.getDropCoin(enemyType) * hpMultiplier);

		attackPower = mgr.getAttackPower(enemyType);
		attackRange = mgr.getAttackRange(enemyType);
		attackInterval = mgr.getAttackInterval(enemyType);

		float moveSpeedMultiplier = 1f;
		moveSpeed = mgr.getMoveSpeed (enemyType) * moveSpeedMultiplier;
		this.agent.speed = moveSpeed;

		height = mgr.getHeight (enemyType);

		attackMode = mgr.getAttackMode (enemyType);
		moveMode = mgr.getMoveMode (enemyType);

		// Character.current must exist when this enemy starts, since getFireDirction and
		// canSeeTarget read target's position.
		target = Character.current.transform;

		if (null != this.model) {
			modelId = enemyType;
			initModel (modelId, 1);
			// These lookups run only after initModel has built the model, and they stay null when
			// no model is set or the model lacks those children.
			body = transform.Find ("Model/Body");
			head = transform.Find ("Model/Body/Head");
			firePoint = transform.Find ("Model/FirePoint");

			if (this.model.transform.childCount > 0)
				attackEffect = model.transform.GetChild (0).gameObject;

			showStartEffect ();                 
		}

	}
	
	// Update is called once per frame
	protected override void Update () {


	}

	/// <summary>
	/// The isDying guard lets the kill branch and its score award run at most once; e.g. hp 30 and
	/// damage 50 leave hp at -20, set isDying and add score, and any later hit returns at once.
	/// Headshot and instant-kill effects show only on the killing hit.
	/// </summary>
	public void hurtOnce(int damage, bool headshot = false, bool instantKill = false)
	{
		if (isDying)
			return;

		hp -= damage;

		showHurtEffect ();

		if (hp <= 0) {
			isDying = true;
			MainSceneController.current.addScore (score);

			if (headshot)
				showHeadShotEffect ();
			
			if (instantKill)
				showInstantKillEffect ();
		} else {
			// isHurting is only ever set here, never cleared in this class.
			isHurting = true;
		}
	}

	void showStartEffect()
	{
		GameObject prefab = CommonUI.loadPrefabFromAssetBundle ("Effects", "ZombieEnterEffect");
		if (null == prefab)
			return;
		
		GameObject item = Instantiate (prefab);
		CommonUI.addChild (this.gameObject, item);

		Destroy (item, 2f);
	}

	void showHurtEffect()
	{
		// While a HurtEffect child still exists this returns early, so rapid hits show at most one
		// hit effect until the previous one is destroyed after one second.
		if (this.gameObject.transform.Find("HurtEffect") != null)
			return;
		
		GameObject prefab = CommonUI.loadPrefabFromAssetBundle ("Effects", "EnemyHitEffect");
		if (null == prefab)
			return;
		
		GameObject item = Instantiate (prefab);
		item.name = "HurtEffect";
		CommonUI.addChild (this.gameObject, item);
		// Placed at half the enemy's height, while the headshot and instant-kill effects sit at
		// full height.
		item.transform.localPosition = new Vector3 (0, this.height / 2, 0);
		Destroy (item, 1f);
	}

	void showHeadShotEffect()
	{
		GameObject prefab = CommonUI.loadPrefabFromAssetBundle ("Effects", "HeadShotEffect");
		if (null == prefab)
			return;
		
		GameObject item = Instantiate (prefab);
		CommonUI.addChild (this.gameObject, item);
		item.transform.localPosition = new Vector3 (0, this.height, 0);
		Destroy (item, 2f);
	}

	void showInstantKillEffect()
	{
		GameObject prefab = CommonUI.loadPrefabFromAssetBundle ("Effects", "InstantKillEffect");
		if (null == prefab)
			return;
		
		GameObject item = Instantiate (prefab);
		CommonUI.addChild (this.gameObject, item);
		item.transform.localPosition = new Vector3 (0, this.height, 0);
		Destroy (item, 2f);
	}

	public void showAttackEffect()
	{
		if (null == attackEffect)
			return;
		// Turning the object off and back on restarts anything it starts when enabled.
		attackEffect.SetActive (false);
		attackEffect.SetActive (true);
	}

	public void setMoveSpeedMultiplier(float value)
	{
		// Example: moveSpeed 4 and value 0.5 give an agent speed of 2. The value is also written
		// to the Animator so getMoveSpeedMultiplier can read it back later.
		this.agent.speed = moveSpeed * value;

		Animator aniCmp = GetComponentInChildren<Animator> ();
		if (aniCmp != null)
			aniCmp.SetFloat ("MoveSpeed", value);
	}

	public float getMoveSpeedMultiplier()
	{
		// Defaults to 1 when no Animator is found in the children.
		float result = 1f;

		Animator aniCmp = GetComponentInChildren<Animator> ();
		if (aniCmp != null)
			result = aniCmp.GetFloat ("MoveSpeed");

		return result;
	}

	public void applyMoveSpeed(float value)
	{
		// Example: with a stored multiplier of 0.5, applyMoveSpeed(6) sets the agent speed to 3.
		this.moveSpeed = value;
		resetAgentSpeed ();
	}

	public void resetAgentSpeed()
	{
		this.agent.speed = this.moveSpeed * getMoveSpeedMultiplier ();
	}

	public Transform findEnemyBody()
	{
		return this.body;
	}

	public Transform findEnemyHead()
	{
		return this.head;
	}

	public Transform findEnemyFirePoint()
	{
		return this.firePoint;
	}

	public bool isFrozen()
	{
		// A single frozen debuff is enough, and an empty list gives false.
		foreach (Debuff item in debuffList) {
			if (item.frozen)
				return true;
		}
		return false;
	}

	public Vector3 getFireDirction()
	{
		if (null == this.firePoint)
			return this.transform.forward;
		
		// The vector is not normalized and aims one unit above the target's position.
		Vector3 dir = this.target.position - this.firePoint.position + new Vector3(0, 1, 0);
		return dir;
	}

	// check if target between sight?
	public bool canSeeTarget()
	{
		if (null == this.firePoint)
			return false;
		
		Vector3 dir = getFireDirction ();
		Ray ray = new Ray (this.firePoint.position, dir);
		RaycastHit hit;
		
		int mask = 0;
		mask = 1 << LayerMask.NameToLayer("Character");
		mask = mask | (1 << LayerMask.NameToLayer("Environment"));
		
		// Only the first collider on the Character or Environment layers counts, so environment
		// geometry in front of the character blocks sight.
		if (Physics.Raycast (ray, out hit, Mathf.Infinity, mask)) {
			if (LayerMask.NameToLayer("Character") == hit.collider.gameObject.layer)
				return true;
		}
		
		return false;
	}


}
