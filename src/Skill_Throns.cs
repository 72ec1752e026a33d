using UnityEngine;

public class Skill_Throns : Skill {
    protected override void Start()
    {
        base.Start();
    }
    public override void cast()
    {
        GameObject b = new GameObject();
        Buff buff = b.AddComponent<Buff>();
        buff.buffName = "SkillThrons";
        buff.effectName = "SkillEffect_800012_Throns";
        buff.target = caster;
        buff.throns = 0.5f;
        buff.totalTime = 3f;

        // The thorns buff is parented to the caster and keeps running after this skill object is
        // destroyed.
        CommonUI.addChild(caster.gameObject, b);

        if (CommonUI.isObjectInView(gameObject))
        {
            AudioPlayer.current.playSound("SkillSound_Throns", 0.3f);
        }

        Destroy(gameObject);
    }
}
