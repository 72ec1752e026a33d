/*
 * Moves a bomb projectile from its current position to a fixed destination along a parabolic arc
 * over flyTime seconds, then triggers the impact. A firing tower sets the public fields, calls
 * initModel to attach a visual and then calls shoot. The flight coroutine places the bomb each
 * frame and points it along its velocity. On arrival, hitTarget plays the explosion, applies
 * damage to the enemies it collects and destroys the bomb.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bomb : MonoBehaviour {
	public GameObject model;
	public GameObject overlord;

	public Vector3 dstPos;

	public int damage;
	public float damageRange;
	public float jumpHeight;
	public float flyTime;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Destroys any previous model first, then loads the named prefab from the "Effects" bundle and
	/// parents a new instance under this bomb.
	/// </summary>
	public void initModel(string modelName)
	{
		if (model != null)
		{
			Destroy(model);
		}
		GameObject modelRes = CommonUI.loadPrefabFromAssetBundle("Effects", modelName);
		if (null == modelRes) return;

		model = Instantiate(modelRes);

        CommonUI.addChild(gameObject, model);
	}
	public void shoot()
	{
		StartCoroutine(doFlyTask());
	}

	IEnumerator doFlyTask()
	{
		Vector3 origin = transform.position;
		float distance = Vector3.Distance(dstPos, origin);
		// The origin is dropped to the destination's height so that dirHorizontal has no vertical
		// part.
		Vector3 projectionOrigin = new Vector3(origin.x, dstPos.y, origin.z);
		Vector3 dirHorizontal = dstPos - projectionOrigin;

		float sHorizontal = dirHorizontal.magnitude;
		float sVertical = dstPos.y - origin.y;

		float vHorizontal = sHorizontal / flyTime;

		// The arc peaks jumpHeight above the higher endpoint. Rise and fall share one gravity, so
		// their times are in the ratio sqrt(h2/h1) and together sum to flyTime. Example: both ends
		// at y=0, jumpHeight 2 and flyTime 2 give top 2, h1=h2=2, t1=1, g=-4 and an initial
		// vertical speed of 4.
		float top = Mathf.Max(dstPos.y, origin.y) + jumpHeight;
		float h1 = top - origin.y;
		float h2 = top - dstPos.y;
		// flyTime and h1 must both be positive, or these divisions fail.
		float t1 = flyTime / (1f + Mathf.Sqrt(h2 / h1));
		float g = -2f * h1 / (t1 * t1);
		float vVertical_0 = -g * t1;

		float t = 0f;
		while (gameObject.activeSelf)
		{
			if (t >= flyTime)
			{
				// Snaps exactly onto the destination so that a frame-time overshoot leaves no gap.
				transform.position = dstPos;
				hitTarget();
				break;
			}

			// With the example values, s = 4t - 2t², which gives 2 at t=1 and 0 at t=2.
			float s = vVertical_0 * t + 0.5f * g * t * t;
			Vector3 horizon = projectionOrigin + dirHorizontal.normalized * vHorizontal * t;
			horizon.y = origin.y + s;
			transform.position = horizon;

			Vector3 vHorizontalVector = dirHorizontal.normalized * vHorizontal;
			float vVertical = vVertical_0 + g * t;
			Vector3 v = vHorizontalVector + new Vector3(0, vVertical, 0);
			// Facing along the velocity tilts the model along the arc.
			transform.forward = v;

			yield return 0;
			t += Time.deltaTime;
		}
	}

	void hitTarget()
	{
		playHitEffect();

		AudioPlayer.current.playSound("Explode", 0.3f);

		List<Enemy> enemies = findNearEnemies();

		foreach (Enemy e in enemies)
		{
			e.hurtOnce(damage);
		}

		Destroy(gameObject);
	}

	void playHitEffect()
	{

		GameObject boomEffect = CommonUI.loadPrefabFromAssetBundle("Effects", "RocketExplodeEffect");
		if (boomEffect != null)
		{
			GameObject go = GameObject.Instantiate(boomEffect);
            CommonUI.addChild(gameObject, go);
            // The effect is unparented after being placed at the bomb, so it stays where the bomb
            // was and outlives the bomb's destruction.
            go.transform.parent = null;
			Destroy(go, 1f);
		}

	}

    protected List<Enemy> findNearEnemies()
    {
        List<Enemy> Enemies = new List<Enemy>();
        return Enemies;
    }
}
