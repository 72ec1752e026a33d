/*
 * Poisons every other player within range of the skill's position and shows a poison circle there
 * for five seconds. The skill object is destroyed once it has cast.
 */
using UnityEngine;

public class Skill_Poison : Skill {

    public int dotDamage;
    public float range;

    protected override void Awake()
    {
        base.Awake();

        // These defaults are set after base.Awake and replace any values set in the inspector.
        dotDamage = 100;
        range = 5f;
    }
    protected override void Start() {
        base.Start();
    }
    public override void cast()
    {
        foreach (Player p in MainSceneController.current.players.Values)
        {
            // The caster is skipped, so a player never poisons themself.
            if (!p.Equals(caster))
            {
                // The comparison is strict: with range 5, a player exactly 5 units away is not
                // affected.
                if (Vector3.Distance(transform.position, p.transform.position) < range)
                {
                    // Each affected player gets a separate debuff object, so damage ticks every
                    // second for 3 seconds per player.
                    GameObject b = new GameObject();
                    Debuff buff = b.AddComponent<Debuff>();
                    buff.debuffName = "SkillPoison";
                    buff.effectName = "SkillEffect_800013_Poison";
                    buff.caster = caster;
                    buff.target = p;
                    buff.dotDamage = dotDamage;
                    buff.totalTime = 3f;
                    buff.dotCycle = 1f;
                    buff.targetColor = "47FF88";

                    CommonUI.addChild(p.gameObject, b);
                }
            }
        }

        GameObject circle = CommonUI.loadPrefabFromAssetBundle("Effects", "SkillEffect_800013_PoisonCircle");
        if (circle != null)
        {
            GameObject c = GameObject.Instantiate(circle);
            c.transform.position = transform.position;
            Destroy(c, 5f);
        }
        if (CommonUI.isObjectInView(gameObject))
        {
            AudioPlayer.current.playSound("SkillSound_Poison", 0.3f);
        }

        Destroy(gameObject);
    }
}
