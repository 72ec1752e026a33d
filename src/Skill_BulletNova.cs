/*
 * Casting fires a ring of bullets owned by the caster from the skill object's position, plays a
 * sound if on screen and destroys the skill object; without the prefab it returns before making
 * any bullets.
 */
using UnityEngine;

public class Skill_BulletNova : Skill
{
	public Skill_BulletNova ()
	{
		
	}
	
	protected override void Start()
	{
		base.Start ();
	}
	
	public override void cast()
	{
		GameObject effectPrefab = CommonUI.loadPrefabFromAssetBundle("Effects", "SkillEffect_800009_RocketRain");
		if (null == effectPrefab)
		{
			return;
		}
		for (int i = 0; i < 12; i++)
		{
			GameObject subObj = GameObject.Instantiate(effectPrefab);
			subObj.transform.position = transform.position;
			subObj.transform.forward = transform.forward;
			// 12 steps of 30 degrees cover the full circle. The Translate after Rotate works in
			// each bullet's own turned frame, lifting it 1 up and moving it 2 out along its new
			// heading.
			subObj.transform.Rotate(0, i*30, 0);
			subObj.transform.Translate(0, 1, 2);
			Bullet bullet = subObj.AddComponent<Bullet>();
			bullet.owner = caster;
			bullet.attackPower = 250;
			bullet.range = 10;
			bullet.speed = 8;
			bullet.explodeRange = 2;
		}
		if (CommonUI.isObjectInView(gameObject))
		{
			AudioPlayer.current.playSound ("SkillSound_BulletNova", 0.3f);
		}
		Destroy (gameObject);
	}
}
