/*
 * A homing projectile. shoot fixes a destination one unit above the target and starts a coroutine.
 * Each frame the coroutine re-aims at the target and moves at most speed × deltaTime. On arrival
 * it plays a hit effect and sound, damages the Enemy found on the target's parents and destroys
 * itself. If the target disappears mid-flight, the orb keeps flying to the last known point.
 * initModel swaps the visual child loaded from the Effects bundle.
 */
using UnityEngine;
using System.Collections;

public class Orb : MonoBehaviour {

	public GameObject model;
	public GameObject overlord;
	public Transform target;
	public Vector3 dstPos;
	public float speed;
	public int damage;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void initModel(string modelName) {
		if(model != null) {
			Destroy(model);
		}
		GameObject prefab = CommonUI.loadPrefabFromAssetBundle("Effects", modelName);
		if(null == prefab) {
			return;
		}
		model = Instantiate(prefab);
		CommonUI.addChild (gameObject, model);

	}

	public void shoot() {
		// target must be set before shoot; later frames tolerate it becoming null.
		dstPos = target.position + new Vector3 (0, 1f, 0);
		StartCoroutine (doPersueTask ());
	}

	IEnumerator doPersueTask() {
		while(this.gameObject.activeSelf) {
			if(target != null) {
				dstPos = target.position + new Vector3 (0, 1f, 0);
			}
			this.transform.LookAt (dstPos);
			float step = speed * Time.deltaTime;
			Vector3 bulletPos = Vector3.MoveTowards (this.transform.position, dstPos, step);
			this.transform.position = bulletPos;


			// MoveTowards returns dstPos itself once the remaining distance fits in one step, so
			// equality marks arrival; at speed 10 and 0.02 s per frame the orb closes 0.2 units a
			// frame.
			if(bulletPos.Equals(dstPos)) {
				hitTarget ();
			}
			yield return 0;
		}
	}

	void hitTarget() {
		playHitEffect ();
		AudioPlayer.current.playSound ("HitEnemy", 0.3f);
		if(target != null) {
			Enemy e = target.GetComponentInParent<Enemy> ();
			if (e != null) {
				e.hurtOnce (damage, false, false);
			}
		}
		Destroy (this.gameObject);
	}

	void playHitEffect() {
		GameObject prefab = CommonUI.loadPrefabFromAssetBundle("Effects", "HitEnemyEffect");
		if(prefab != null) {
			GameObject effect = Instantiate (prefab);
			CommonUI.addChild (this.gameObject, effect);
			// The effect is added under the orb to take its position, then detached so it survives
			// the orb's Destroy and removes itself after one second.
			effect.transform.parent = null;
			Destroy (effect, 1.0f);
		}
	}
}
