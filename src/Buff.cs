/*
 * Holds one timed stat modifier on a Player. Start names the object, evicts any buff with the same
 * name from target.buffList, registers itself and calls target.updateProperty so the player's
 * stats include it, then applies the optional tint, model scale tween and effect prefab. Update
 * polls the lockstep turn index and calls removeSelf once the duration in turns has passed;
 * removeSelf undoes the registration, tint and scale. target must be set before Start runs.
 */
using UnityEngine;
using DG.Tweening;

public class Buff : MonoBehaviour
{
    public string buffName;
    public string effectName;
    public float moveFast;
    public float dodge;
    public float critical;
    public float throns;
    public float vampire;
	public float healByDamage;
	public int hotHeal;
	public int hpMaxBonus;
	public float hotCycle;
    public float elapsedTime;
    public float totalTime;
	public bool autoAim;
	public bool immortal;
	public Player target;
	public string targetColor;
	public float targetScale;
	
	private int totalTurn;
	private int startTurn;

    // Use this for initialization
    void Start()
    {
        if (Utils.isValidString(buffName))
        {
            gameObject.name = buffName;
        }
        // Runs before Add, so recasting replaces the old instance and restarts the duration
        // instead of stacking.
        removeSameBuff();
        target.buffList.Add(this);
        target.updateProperty();

        if (!string.IsNullOrEmpty(targetColor))
        {
            target.changeRendererColor(targetColor);
        }
        if (targetScale > 0)
        {
            target.model.transform.DOScale(targetScale, 0.3f);
        }

        showEffect();

		startTurn = LockStepController.current.playTurnIdx;
		// Duration is truncated to whole turns: with turnInterval 0.5, totalTime 2.3 gives 4
		// turns.
		totalTurn = (int)(totalTime / LockStepController.current.turnInterval);
    }

    // Update is called once per frame
    void Update()
    {
		// Starting at turn 10 with 4 turns, removal happens on the first frame at turn 14 or
		// later.
		if (LockStepController.current.playTurnIdx >= startTurn + totalTurn)
        {
            removeSelf();
        }
    }

    protected void OnDestroy()
    {
    }

    private void showEffect()
    {
        GameObject effectPrefab = CommonUI.loadPrefabFromAssetBundle("Effects", effectName);
        if (effectPrefab != null)
        {
            GameObject effect = GameObject.Instantiate(effectPrefab);
            CommonUI.addChild(gameObject, effect);
        }
    }

    public void removeSelf()
    {
        target.buffList.Remove(this);
        Destroy(gameObject);
        // Runs after the buff leaves buffList, so the recomputed properties no longer include it.
        target.updateProperty();
        if (!string.IsNullOrEmpty(targetColor))
        {
            target.changeRendererColor("FFFFFF");
        }
        if (targetScale > 0)
        {
            target.model.transform.DOScale(1, 0.3f);
        }
    }

    private void removeSameBuff()
    {
        Buff buffToRemove = null;
        foreach (Buff buff in target.buffList)
        {
            if (buff.buffName == buffName)
            {
                buffToRemove = buff;
                // Stops before calling removeSelf, because removeSelf edits the list being
                // enumerated; removing inside the loop would break the enumerator.
                break;
            }
        }
        if (buffToRemove != null)
        {
            buffToRemove.removeSelf();
        }
    }
}
