/// <summary>
/// Skill ids. The name, with its first letter raised, names the skill prefab: dash loads Prefab/Skill/Skill_Dash.
/// </summary>
public enum kSkillId
{
    angry = 700001,
    blink = 700002,
    bulletNova = 700003,
    dash = 700004,
    dodge = 700005,
    dragonShoot = 700006,
    eatBrain = 700007,
    emergencyHeal = 700008,
    energyWave = 700009,
    explosive = 700010,
    gamma = 700011,
    lastLight = 700012,
    poison = 700013,
    sneak = 700014,
    throns = 700015
}
