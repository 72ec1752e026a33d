/*
 * Fills a row's labels and avatar from a PlayerInfo, which must be set before refresh is called.
 * refresh runs one virtual step per field, so subclasses can replace single fields, and each step
 * skips a widget that isn't assigned.
 */
using UnityEngine;


public class PlayerItem : MonoBehaviour {

	public PlayerInfo info;

	public UILabel nameLabel;
	public UILabel trophyLabel;
	public UILabel rankLabel;
	public UILabel lvLabel;
	public UISprite avatarSp;


	public PlayerItem()
	{
	}

	protected virtual void Awake()
	{
	}


	// Use this for initialization
	protected virtual void Start ()
	{

	}
	
	// Update is called once per frame
	protected virtual void Update () 
	{
	
	}

	public virtual void refresh()
	{
		refreshName ();
		refreshTrophy ();
		refreshLv ();
		refreshRank ();
		refreshAvatar ();
	}

	protected virtual void refreshName()
	{
		if (null != nameLabel) {
			nameLabel.text = info.nickname;
		}
	}

	protected virtual void refreshTrophy()
	{
		if (null != trophyLabel) {
			trophyLabel.text = info.trophy.ToString();
		}
	}

	protected virtual void refreshRank()
	{
		if (null != rankLabel) {
			rankLabel.text = info.rank.ToString();
		}
	}

	protected virtual void refreshLv()
	{
		if (null != lvLabel) {
			lvLabel.text = info.lv.ToString();
		}
	}

	protected virtual void refreshAvatar()
	{
		if (null != avatarSp) {
			// The sprite name is Avatar followed by the skin id, e.g. skinId 3 gives Avatar3.
			avatarSp.spriteName = string.Format("Avatar{0}", info.skinId);
		}
	}
}
