/*
 * Casting damages every other player and hits every supply box within damageRange of the skill
 * object, sending those hits only from the caster's own client. It then spawns a 5-second
 * explosion effect, plays a sound when visible and destroys the skill object.
 */
using UnityEngine;

public class Skill_Explosive : Skill
{
	public int damage;
    public float damageRange;
    
	public Skill_Explosive ()
	{

	}

	protected override void Awake()
	{
		base.Awake ();
		damage = 200;
        damageRange = 7;
	}

	protected override void Start()
    {
        base.Start ();
	}

	public override void cast()
	{
		if (caster.playerId == UserData.current.userId)
		{
			foreach (Player player in MainSceneController.current.players.Values)
			{
				if (!caster.Equals(player))
				{
					// The check is strict less-than, so with damageRange 7 a player exactly 7 away
					// is not hit. Distance is measured in 3D, so height counts.
					if (Vector3.Distance(transform.position, player.transform.position) < damageRange)
					{
						Character.current.hitPlayer(player, 0, damage);
					}
				}
			}
			foreach (SupplyBox supplyBox in MainSceneController.current.supplyBoxes)
			{
				if (Vector3.Distance(transform.position, supplyBox.transform.position) < damageRange)
				{
					Character.current.hitSupplyBox(supplyBox);
				}
			}
		}
		GameObject effectPrefab = CommonUI.loadPrefabFromAssetBundle("Effects", "SkillEffect_800003_Explosive");
		if (effectPrefab != null)
		{
			GameObject effect = GameObject.Instantiate(effectPrefab);
			effect.transform.position = transform.position;
			Destroy(effect, 5);
		}
		if (CommonUI.isObjectInView(gameObject))
		{
			AudioPlayer.current.playSound ("UltimateExplosive", 0.3f);
		}
		Destroy (gameObject);
	}
}
