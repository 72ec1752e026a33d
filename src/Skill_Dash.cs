/*
 * Casting attaches a 5-second SkillDash buff with moveFast 0.7 to the caster and destroys the
 * skill object. Recasting replaces the running buff, because Buff evicts same-named entries, and
 * so restarts its timer.
 */
using UnityEngine;

public class Skill_Dash : Skill
{
	public Skill_Dash ()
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
		buff.buffName = "SkillDash";
		buff.effectName = "SkillEffect_800005_SpeedDash";
		buff.target = caster;
		buff.moveFast = 0.7f;
		buff.totalTime = 5;
		CommonUI.addChild (caster.gameObject, buffObject);
        if (CommonUI.isObjectInView(gameObject))
		{
			AudioPlayer.current.playSound ("GeneratorOn", 0.3f);
		}
		Destroy (gameObject);
	}
}
