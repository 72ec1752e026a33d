/*
 * Casting gives the caster a 5-second SkillEatBrain buff with vampire 0.2, plays its sound at full
 * volume when visible, and destroys the skill object.
 */
using UnityEngine;

public class Skill_EatBrain : Skill
{
	public Skill_EatBrain ()
	{
		
	}
	
	protected override void Start()
	{
		base.Start ();
	}
	
	public override void cast()
	{
		GameObject buffObject = new GameObject ();
		Buff buff = buffObject.AddComponent<Buff> ();
		buff.buffName = "SkillEatBrain";
		buff.effectName = "SkillEffect_800014_SuckBlood";
		buff.target = caster;
		buff.vampire = 0.2f;
		buff.totalTime = 5;
		CommonUI.addChild (caster.gameObject, buffObject);
		if (CommonUI.isObjectInView(gameObject))
		{
			AudioPlayer.current.playSound ("SkillSound_EatBrain", 1f);
		}
		Destroy (gameObject);
	}
}
