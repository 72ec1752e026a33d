/*
 * Casting heals the caster by healHp, capped at hpMax. It shows the heal on the name board and a
 * 2-second effect on the caster, then destroys the skill object.
 */
using UnityEngine;

public class Skill_EmergencyHeal : Skill
{
	public int healHp;
	
    public Skill_EmergencyHeal ()
    {

    }

	protected override void Awake()
	{
		base.Awake ();
		// Set in Awake, so any value assigned earlier, such as an inspector value, is overwritten.
		healHp = 300;
	}

	protected override void Start()
    {
        base.Start ();
	}

    public override void cast()
    {
        caster.hp += healHp;
        // hp 900 with hpMax 1000 gives 1200 here, which clamps to 1000.
        if (caster.hp > caster.hpMax)
        {
            caster.hp = caster.hpMax;
        }
        caster.nameBoard.showHeal(healHp);
        GameObject effectPrefab = CommonUI.loadPrefabFromAssetBundle("Effects", "SkillEffect_800002_EmergentHeal");
        if (effectPrefab != null)
        {
            GameObject effect = GameObject.Instantiate(effectPrefab);
            CommonUI.addChild(caster.gameObject, effect);
            Destroy(effect, 2);
        }
        Destroy (gameObject);
    }
}
