/*
 * Casting moves the caster up to 8 units forward, using a move command sent only by the caster's
 * own client. It then plays a teleport effect and sound where the skill object stands and destroys
 * the skill object.
 */
using UnityEngine;

public class Skill_Blink : Skill
{
	public Skill_Blink ()
	{
		
	}
	
	protected override void Start()
	{
		base.Start ();
	}
	
	public override void cast()
	{
		if (caster.playerId == UserData.current.userId)
		{
			Vector3 moveVect = caster.transform.forward * 8;
			RaycastHit hitInfo;
			if (caster.willMoveToObstacle(moveVect, out hitInfo))
			{
				// Stops 0.7 short of an obstacle, clamped at 0: a hit at 3 moves 2.3, and a hit at
				// 0.5 moves nothing, so no command is sent.
				float dist = hitInfo.distance - 0.7f;
				if (dist < 0)
				{
					dist = 0;
				}
				moveVect = caster.transform.forward * dist;
			}
			if (moveVect != Vector3.zero)
			{
				Character.current.makeMoveCmd(moveVect);
			}
		}
		GameObject effectPrefab = CommonUI.loadPrefabFromAssetBundle("Effects", "SkillEffect_800010_Teleport");
		if (effectPrefab != null)
		{
			GameObject effect = Instantiate(effectPrefab);
			effect.transform.position = transform.position;
			Destroy(effect, 2);
		}
		if (CommonUI.isObjectInView(gameObject))
		{
			AudioPlayer.current.playSound ("SkillSound_Blink", 0.3f);
		}
		Destroy (gameObject);
	}
}
