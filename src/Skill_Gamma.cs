/*
 * Applies a five-second buff to the caster that adds 2000 to maximum HP and scales the caster to
 * 1.2.
 */
using UnityEngine;

public class Skill_Gamma : Skill {

    protected override void Start()
    {
        base.Start();
    }
    public override void cast()
    {
        GameObject b = new GameObject();
        Buff buff = b.AddComponent<Buff>();
        buff.buffName = "SkillGamma";
        buff.effectName = "SkillEffect_800016_Gama";
        buff.target = caster;
        buff.hpMaxBonus = 2000;
        buff.totalTime = 5f;
        buff.targetScale = 1.2f;

        // The buff lives on its own object under the caster, so destroying this skill object does
        // not remove it.
        CommonUI.addChild(caster.gameObject, b);

        // The sound plays only when the skill object is on screen.
        if (CommonUI.isObjectInView(gameObject))
        {
            AudioPlayer.current.playSound("SkillSound_Gamma", 0.3f);
        }

        Destroy(gameObject);
    }
}
