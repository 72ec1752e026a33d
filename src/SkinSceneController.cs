using UnityEngine;

/// <summary>
/// Skin screen: the spin panel picks a skin and this shows its details.
/// </summary>
public class SkinSceneController : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel descriptionLabel;
	public UILabel storyLabel;
	public UILabel ageLabel;
	public UILabel approachLabel;
	public UILabel hpLabel;
	public UILabel skillLabel;
	public UILabel priceLabel;

	protected void Awake () {
	}

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Fills the detail labels from the skin table. The price is shown only while the skin is
	/// locked.
	/// </summary>
	public void refreshSkinDetail (SkinInfo info) {
		if (info == null) return;

		nameLabel.text = info.skinName;
		descriptionLabel.text = info.description;
		storyLabel.text = info.story;
		ageLabel.text = info.age;
		approachLabel.text = info.approach;
		hpLabel.text = info.hpMax.ToString ();
		skillLabel.text = CSVManager<SkillManager>.sharedManager ().getName (info.skill);
		priceLabel.text = info.unlock ? string.Empty : info.unlockPrice.ToString ();
	}
}
