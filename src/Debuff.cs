/*
 * Applies a timed harmful effect from a caster to a target Player. Like a buff, it registers in
 * target.debuffList, refreshes properties, tints the target and attaches an effect. Its lifetime
 * and periodic damage run in a coroutine driven by lockstep turn indices. Every dotCycleTurn
 * turns, the caster's own client sends dotDamage through Character.current.hitPlayer. When the
 * total turn count has elapsed, the coroutine ends and removeSelf unregisters the debuff and
 * restores the tint.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Debuff : MonoBehaviour
{
    public string debuffName;
    public string effectName;
    public float moveSlow;
    public int dotDamage;
    public float totalTime;
    public float dotCycle;
	public bool frozen;
    public Player caster;
    public Player target;
    public string targetColor;

    private IEnumerator _debuffTask;

    private int totalTurn;
    private int startTurn;
    private int unitStartTurn;
    private int dotCycleTurn;
    public GameObject effect;

    // Use this for initialization
    void Start()
    {
        if (Utils.isValidString(debuffName))
        {
            gameObject.name = debuffName;
        }

        // Clears a same-named debuff and weaker slows before this one is registered.
        removeSameDebuff();
        target.debuffList.Add(this);
        target.updateProperty();

        if (!string.IsNullOrEmpty(targetColor))
        {
            target.changeRendererColor(targetColor);
        }

        showEffect();

		startTurn = LockStepController.current.playTurnIdx;
		unitStartTurn = LockStepController.current.playTurnIdx;
		totalTurn = (int)(totalTime / LockStepController.current.turnInterval);
		// Cycle length in turns is truncated; a dotCycle shorter than turnInterval gives 0, which
		// disables damage ticks in debuffTask.
		dotCycleTurn = (int)(dotCycle / LockStepController.current.turnInterval);
		_debuffTask = debuffTask();
		StartCoroutine (_debuffTask);
    }

    // Update is called once per frame
    void Update()
    {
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
        Destroy(gameObject);
        if (target != null)
        {
            target.debuffList.Remove(this);
            target.updateProperty();
            if (!string.IsNullOrEmpty(targetColor))
            {
                target.changeRendererColor("FFFFFF");
            }
        }
    }

    private void removeSameDebuff()
    {
        List<Debuff> debuffToRemove = new List<Debuff>();
        foreach (Debuff debuff in target.debuffList)
        {
            // A same-named debuff is always replaced. Otherwise, when both slow, an existing slow
            // no stronger than this one goes: a new 0.5 slow removes a 0.3 slow but keeps a 0.6
            // one.
            if (debuff.debuffName == debuffName)
            {
				debuffToRemove.Add (debuff);
            }
			else if (moveSlow > 0 && debuff.moveSlow > 0 && debuff.moveSlow <= moveSlow)
			{
				debuffToRemove.Add (debuff);
			}
        }
        // Removal happens after enumeration because removeSelf edits target.debuffList.
        foreach (Debuff debuff in debuffToRemove)
        {
			debuff.removeSelf();
        }
    }

	private IEnumerator debuffTask()
	{
		int unitTurn = 0;
		while (true)
		{
			// Yields before the first check, so nothing fires on the frame the coroutine starts.
			yield return 0;
			if (dotDamage > 0 && dotCycleTurn > 0)
			{
				unitTurn = LockStepController.current.playTurnIdx - unitStartTurn;
				if (unitTurn >= dotCycleTurn)
				{
					// Only the client whose user cast the debuff sends the hit, so each tick is
					// applied once rather than once per client.
					if (caster.playerId == UserData.current.userId)
					{
						Character.current.hitPlayer (target, 0, dotDamage);
					}
					// Advances by whole cycles instead of resetting to the current turn, so ticks
					// stay on a fixed grid: dotCycleTurn 2 from turn 10 fires at 12, 14 and 16. If
					// several turns pass in one frame, one tick fires per frame until the count
					// catches up.
					unitStartTurn += dotCycleTurn;
				}
			}
			if (LockStepController.current.playTurnIdx >= startTurn + totalTurn)
			{
				break;
			}
		}
		removeSelf ();
	}
}
