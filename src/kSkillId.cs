/// <summary>
/// Skill ids, as the skill effects name them (SkillEffect_800001_EnergyWave). The name, with its first letter raised,
/// names the skill prefab: dash loads Prefab/Skill/Skill_Dash.
/// </summary>
public enum kSkillId
{
    energyWave = 800001,
    emergencyHeal = 800002,
    explosive = 800003,
    dragonShoot = 800004,
    dash = 800005,
    angry = 800006,
    bulletNova = 800009,
    blink = 800010,
    lastLight = 800011,
    throns = 800012,
    poison = 800013,
    eatBrain = 800014,
    dodge = 800015,
    gamma = 800016,
    sneak = 800017
}
