/*
 * A skill that fires a projectile straight ahead. cast shows its effect, plays a sound if it is
 * visible, and starts a coroutine that moves it by lock-step turns until it has covered range,
 * then destroys it. Hits on other players deal damage, reported only by the client whose user cast
 * it.
 */
using System.Collections;
using UnityEngine;

public class Skill_DragonShoot : Skill 
{
	public float 	range = 30.0f;
	public float	speed = 10.0f;
	public int		damage = 500;

	// Use this for initialization
	void Start () 
	{	

	}
	
	// Update is called once per frame
	void Update () 
	{

	}
	
	public override void cast()
	{
		showEffect();
		
		if (CommonUI.isObjectInView(gameObject))
		{
			AudioPlayer.current.playSound("Torpedo", 0.3f);
		}
		
		StartCoroutine(doSkillTask());
	}
	
	private IEnumerator doSkillTask()
	{
		var startTurn = LockStepController.current.playTurnIdx;
		// This is the distance per turn: speed 10 with a 0.1 turn interval gives 1 unit, so range
		// 30 takes 30 turns.
		var speedPerTurn = speed * LockStepController.current.turnInterval;
		
		var startPos = transform.position;
		float distance = 0;
		while (distance < range)
		{
			yield return 0;
			
			var curTurn = LockStepController.current.playTurnIdx;
			// Position comes from turns elapsed, so it follows the lock-step clock rather than the
			// frame rate.
			distance = (curTurn - startTurn) * speedPerTurn;
			if (distance > range)
			{
				distance = range;
			}
			
			var curPos = startPos + distance * transform.forward;
			transform.position = curPos;
		}
		
		Destroy(gameObject);
	}
	
	protected void OnTriggerEnter(Collider other)
	{
		if (LayerMask.NameToLayer("Player") == other.gameObject.layer
		    &&
		    caster.playerId == UserData.current.userId)
		{
			var player = other.gameObject.GetComponentInParent<Player>();
			if (null != player && player != caster)
			{
				Character.current.hitObj(player.gameObject, 0, damage);
			}
		}
	}
	
	protected void showEffect()
	{
		var prefab = CommonUI.loadPrefabFromAssetBundle("Effects", "SupplyTorpedoEffect");
		if (null != prefab)
		{
			var vfx = Instantiate(prefab);
			CommonUI.addChild(gameObject, vfx);
		}
	}
}
