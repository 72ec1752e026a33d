/*
 * Applies a two-second buff to the caster that heals a tenth of the damage dealt.
 */
using UnityEngine;

public class Skill_LastLight : Skill {
    protected override void Start()
    {
        base.Start();
    }
    public override void cast()
    {
        GameObject b = new GameObject();
        Buff buff = b.AddComponent<Buff>();
        buff.buffName = "SkillLastLight";
        buff.effectName = "SkillEffect_800011_LastLight";
        buff.target = caster;
        buff.healByDamage = 0.1f;
        buff.totalTime = 2f;

        // The buff is attached to the caster, so it outlasts this skill object, which is destroyed
        // right after casting.
        CommonUI.addChild(caster.gameObject, b);

        if (CommonUI.isObjectInView(gameObject))
        {
            AudioPlayer.current.playSound("SkillSound_LastLight", 0.3f);
        }

        Destroy(gameObject);
    }
}
