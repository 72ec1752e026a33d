/*
 * Casting gives the caster a 2-second buff named SkillAngry with critical 100, parented under the
 * caster. It plays a sound only when the skill object is on screen, then destroys the skill
 * object.
 */
using UnityEngine;

public class Skill_Angry : Skill
{
	public Skill_Angry ()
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
		buff.buffName = "SkillAngry";
		buff.effectName = "SkillEffect_800006_Fury";
		buff.target = caster;
		buff.critical = 100;
		buff.totalTime = 2;
		CommonUI.addChild (caster.gameObject, buffObject);
		if (CommonUI.isObjectInView(gameObject))
		{
			AudioPlayer.current.playSound ("SkillSound_Angry", 0.3f);
		}
		Destroy (gameObject);
	}
}
