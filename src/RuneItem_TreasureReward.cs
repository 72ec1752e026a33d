/*
 * A rune reward card that tints its two glow sprites by the rune's level and then pops in. It
 * starts at zero scale and waits half a second per sibling index before playing its TweenScale and
 * a combo sound numbered from 1, so cards appear one after another.
 */
using UnityEngine;
using System.Collections;
using Spine;

public class RuneItem_TreasureReward : RuneItem
{
	[Header("TreasureReward")]
	public UISprite rareSp1;
	public UISprite rareSp2;

	protected override void Awake () {
		base.Awake ();
	}
	
	IEnumerator Start () {
		int lv = CSVManager<RuneManager>.sharedManager ().getLv(propInfo.propId);
		rareSp1.spriteName = string.Format ("TreasureGlow_{0}", lv);
		rareSp2.spriteName = rareSp1.spriteName;

		transform.localScale = Vector3.zero;
		int sibling = transform.GetSiblingIndex ();
		// For example, the third card (index 2) waits 1 s and plays Combo_3.
		yield return new WaitForSeconds (sibling * 0.5f);
		TweenScale tween = GetComponent<TweenScale> ();
		tween.enabled = true;
		tween.duration = 1;
		tween.delay = 0;

		tween.ResetToBeginning ();
		tween.PlayForward ();

		AudioPlayer.current.playSound (string.Format ("Combo_{0}", sibling+1), 0.3f);
	}

	void Update () {
	
	}
}
