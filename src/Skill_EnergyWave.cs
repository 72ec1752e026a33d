/*
 * Casting launches the skill object as a projectile that travels forward from where it stands. A
 * coroutine advances it by lockstep turns and destroys it after it has covered range. Other
 * players whose colliders enter its trigger take damage, and only the caster's client sends that
 * damage.
 */
using UnityEngine;
using System.Collections;

public class Skill_EnergyWave : Skill
{
	public float range;
    public float speed;
	public int damage;
    
	public Skill_EnergyWave ()
	{

	}

	protected override void Awake()
	{
		base.Awake ();
		damage = 200;
		speed = 10;
		range = 30;
	}

	public override void cast()
	{
		showEffect();
		if (CommonUI.isObjectInView(gameObject))
		{
			AudioPlayer.current.playSound ("SkillSound_EnergyWave", 0.3f);
		}
		StartCoroutine (doSkillTask ());
	}

	private IEnumerator doSkillTask()
	{
		int startTurn = LockStepController.current.playTurnIdx;
		float speedPerTurn = speed * LockStepController.current.turnInterval;
		Vector3 startPos = transform.position;
		float distance = 0;
		while (distance < range)
		{
			yield return 0;
			int curTurn = LockStepController.current.playTurnIdx;
			// Distance comes from elapsed turns rather than frame time. Speed 10 with turnInterval
			// 0.5 moves 5 per turn and reaches range 30 after 6 turns, when the loop exits.
			distance = (curTurn - startTurn) * speedPerTurn;
			if (distance > range)
			{
				distance = range;
			}
			Vector3 curPos = startPos + distance * transform.forward;
			transform.position = curPos;
		}
		Destroy (gameObject);
	}

	protected void OnTriggerEnter(Collider other)
    {
        // Unity calls this when another collider enters this object's trigger; the caster check
        // below keeps the wave from hitting its owner.
        if (LayerMask.NameToLayer("Player") == other.gameObject.layer && caster.playerId == UserData.current.userId)
        {
            Player otherPlayer = other.gameObject.GetComponentInParent<Player>();
            if (otherPlayer != null && otherPlayer != caster)
            {
                Character.current.hitObj(otherPlayer.gameObject, 0, damage);
            }
        }
    }
	
	protected void showEffect()
	{
		GameObject effectPrefab = CommonUI.loadPrefabFromAssetBundle("Effects", "SkillEffect_800001_EnergyWave");
		if (effectPrefab != null)
		{
			GameObject effect = GameObject.Instantiate(effectPrefab);
			CommonUI.addChild(gameObject, effect);
		}
	}
}
