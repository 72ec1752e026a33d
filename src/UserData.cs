using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Holds the logged-in player's currencies, runes and team. The heartbeat runs only while the
/// player is logged in.
/// </summary>
public class UserData : MonoBehaviour {
	// singleton static instance
	public static UserData current;

	//---------------------------------------
	// player info
	public int userId;
	public string nickname;
	public int lv;
	public int exp;
	public int coin;
	public int crystal;
	public int diamond;
	public int trophy;
	public int rank;
	public int avatarInUse;
	public int skinInUse;
	public bool singleMode;
	public List<SkinInfo> skinList;
	public TeamInfo team = new TeamInfo();
	public List<PropInfo> runeList;
	public List<PropInfo> runeStorage;
	public int extraAwardCnt;
	public List<int> friendList;

	private Hashtable _data;
		
	public class ProfileUpdateMask
	{
		public const ulong none 	= 0;
		public const ulong coin 	= 0x1u<<0;
		/// <summary>
		/// all has every bit set, so updateMyInfo applies every field it handles.
		/// </summary>
		public const ulong all		= 0xFFFFFFFFFFFFFFFF;
	}

	//------------------------------------------------
	// life cycle function
	// 
	protected void Awake()
	{
		current = this;
	}

	protected void Start()
	{
	}

	protected void OnDestroy()
	{
		// This stops the heartbeat so InvokeRepeating does not keep calling into a destroyed
		// object.
		CancelInvoke ();
		current = null;
	}


	//------------------------------------------------
	// api
	// 

	/// <summary>
	/// when user login with success, begin to update.
	/// </summary>
	public void onLogin(){
		// The first heartbeat is sent after 1 second, then one every 60 seconds. Calling this
		// again without onLogout first adds a second repeating heartbeat.
		InvokeRepeating ("heartbeatTask", 1.0f, 60.0f);
	}

	/// <summary>
	/// when user logout or kicked off, clear everything.
	/// </summary>
	public void onLogout(){
		current.userId = 0;
		current.CancelInvoke ();
	}

	/// <summary>
	/// update user information
	/// </summary>
	/// <param name="info">user info which from server, maybe not full.</param>
	/// <param name="mask">mask over update, use **ProfileUpdateMask** value, default is 0xffffffffffffffff</param>
	public void updateMyInfo(Hashtable info, ulong mask = ProfileUpdateMask.all)
	{
		if (null == info) {
			return;
		}

		// A field is updated only when its mask bit is set and the key is present, so a partial
		// update leaves other fields as they were.
		if ((mask & ProfileUpdateMask.coin) != 0 && info.ContainsKey ("coin")) {
			this.coin = info.intForKey ("coin");
		}

		// The notification is posted even if no field changed.
		NotificationCenter.DefaultCenter ().postNotification ("didChangeMyInfo", null);
	}

	public bool hasEnoughMoney(kMoneyType moneyType, int price){
		bool result = false;
		switch (moneyType) {
		case kMoneyType.coin:
			if (this.coin >= price) {
				result = true;
			} 
			break;

		case kMoneyType.crystal:
			if (this.crystal >= price) {
				result = true;
			} 
			break;

		case kMoneyType.diamond:
			if (this.diamond >= price) {
				result = true;
			} 
			break;

		default:
			break;
		}

		return result;
	}

	public void costMoney(kMoneyType moneyType, int price){
		switch (moneyType) {
		case kMoneyType.coin:
			// If the balance is too low, nothing is taken and the caller is not told. Call
			// hasEnoughMoney first.
			if (this.coin >= price) {
				this.coin -= price;
			} 
			break;

		case kMoneyType.crystal:
			if (this.crystal >= price) {
				this.crystal -= price;
			} 
			break;

		case kMoneyType.diamond:
			if (this.diamond >= price) {
				this.diamond -= price;
			} 
			break;

		default:
			break;
		}
	}

	// gain prop, runes go into rune storage, money props add to user money
	public void obtainProp(PropInfo prop)
	{
		if(prop.isRune())
		{
			PropInfo info = this.runeStorage.Find (item => item.propId == prop.propId);
			if (info != null) {
				info.cnt += prop.cnt;
			} else {
				// This stores a new copy rather than the passed-in object, so later changes to
				// prop do not change the storage entry.
				info = new PropInfo (prop.propId, prop.cnt);
				this.runeStorage.Add (info);
			}
		}		
		else
		{
			switch ((kPropId)prop.propId)
			{
			case kPropId.coin:
				this.coin += prop.cnt;
				break;

			case kPropId.crystal:
				this.crystal += prop.cnt;
				break;

			case kPropId.diamond:
				this.diamond += prop.cnt;
				break;

			default:
				break;
			}
		}
	}

	/// <summary>
	/// sort rune storage
	/// </summary>
	public void sortRuneStorage() {
		
		// Higher rune levels come first, then lower propIds; an item equals only itself.
		this.runeStorage.Sort (delegate(PropInfo a, PropInfo b) {
			int aLv = CSVManager<RuneManager>.sharedManager().getLv(a.propId);
			int bLv = CSVManager<RuneManager>.sharedManager().getLv(b.propId);
			if(aLv < bLv) {
				return 1;						
			} else if(aLv == bLv)  {
				if(a.propId > b.propId) {
					return 1;
				} else if(a.propId < b.propId) {
					return -1;
				}
				return 0;
			} else {
				return -1;
			}
		});
	}

	/// <summary>
	/// check if self is in team
	/// </summary>
	/// <returns>true if in team </returns>
	public bool isInTeam(){
		// Being in a team needs both at least one teammate and a leader id above 0.
		return this.team.teammates.Count > 0 && this.team.leader > 0;
	}

	/// <summary>
	/// check if self is team leader
	/// </summary>
	/// <returns><c>true</c>, if team leader was ised, <c>false</c> otherwise.</returns>
	public bool isTeamLeader(){
		if (this.isInTeam () && this.team.leader == this.userId) {
			return true;
		} else {
			return false;
		}
	}

	public bool isMyFriend(int playerId) {
		// Ids of zero or less are never counted as friends.
		if (playerId <= 0) {
			return false;
		}
		return this.friendList.Contains (playerId);
	}

	//------------------------------------------------
	// local function
	// 

	private void heartbeatTask() {
		if (SocketManager.sharedManager ().gameChannel.isConnected ()) {
			SocketManager.sharedManager ().sendHeartbeat_gameChannel ();
		}
	}
}
