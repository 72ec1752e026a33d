/*
 * Shows one shared loading panel, reveals its content after preDly seconds and removes it after
 * period seconds unless period is zero or less.
 */
using UnityEngine;

public class LoadingPanel : MonoBehaviour {

	public static LoadingPanel current;
	public GameObject contentNode;
	public UILabel hintLabel;
	public UISprite hintSp;

	public static void show(float period = 30, float preDly = 1)
	{
		if (null == current) {
			current = CommonUI.createUI<LoadingPanel>("LoadingPanel");
		}

		current.contentNode.SetActive (false);
		if (preDly > 0)
			current.Invoke ("showContent", preDly);
		else
			current.showContent ();

		// Cancelling first makes a repeated show restart the timeout instead of keeping the
		// earlier one.
		current.CancelInvoke ("removeSelf");
		if (period > 0) {
			current.Invoke ("removeSelf", period);
		}
	}

	public static void remove()
	{
		if (null != current) {
			current.removeSelf ();
			current = null;
		}
	}

	void Start () {
	
	}

	void Update () {
	
	}

	protected void OnDestroy()
	{
		// Drops pending showContent and removeSelf calls so neither fires after destruction.
		CancelInvoke ();
	}

	void showContent()
	{
		this.contentNode.SetActive (true);
	}

	void removeSelf()
	{
		Destroy (this.gameObject);
	}
}
