/*
 * Casting attaches a 3-second SkillDodge buff with dodge 100 under the caster, plays a sound when
 * the skill object is visible and destroys the skill object. Another cast replaces the active
 * buff.
 */
using UnityEngine;

public class Skill_Dodge : Skill
{
	public Skill_Dodge ()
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
		buff.buffName = "SkillDodge";
		buff.effectName = "SkillEffect_800015_Dodge";
		buff.target = caster;
		buff.dodge = 100;
		buff.totalTime = 3;
		CommonUI.addChild (caster.gameObject, buffObject);
		if (CommonUI.isObjectInView(gameObject))
		{
			AudioPlayer.current.playSound ("SkillSound_Dodge", 0.3f);
		}
		Destroy (gameObject);
	}
}
