/*
 * Caches player profiles in a list that is loaded from a file in Awake and saved back when the
 * component is destroyed; a file last written an hour or more ago is deleted first, so the cache
 * starts empty. Lookups go through loadFromMemory, which builds the local user's entry from
 * UserData instead of reading the cache. The fetch methods answer from the cache when they can and
 * otherwise ask SocketManager, storing each returned profile through saveIntoMemory before calling
 * the completion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerCache : MonoBehaviour, ISaveIntoFile {

	// singleton
	public static PlayerCache current;

	// cache data
	public List<PlayerInfo> memory;

	//------------------------------------------------
	// life cycle functions
	//
	protected void Awake () {
		current = this;
		// check auto delete
		string filePath = this.getFilePath ();
		if (System.IO.File.Exists (filePath)) {
			System.DateTime lastWriteTime = System.IO.File.GetLastWriteTime (filePath);
			// A file last written 90 minutes ago gives 1.5 hours, so it is deleted and the
			// deserialize below finds nothing to load.
			if ((System.DateTime.Now - lastWriteTime).TotalHours >= 1.0) {
				ISaveIntoFileExtension.deleteFile (this);
			}
		}
		// load value from file
		ISaveIntoFileExtension.deserialize (this);
		// Memory stays null when no file was loaded or the stored data is not a List<PlayerInfo>,
		// because the setter uses an as-cast.
		if (this.memory == null) {
			this.memory = new List<PlayerInfo> ();
		}
	}

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	protected void OnDestroy()
	{
		// save value for peristent
		ISaveIntoFileExtension.serialize (this);
		current = null;
	}

	//------------------------------------------------
	// work functions
	// 
	private PlayerInfo loadFromMemory(int playerId) {
		// The local user is never served from the cache, so the result reflects current UserData
		// values.
		if (playerId == UserData.current.userId) {
			return this.getMyInfo ();
		}
		return this.memory.Find (info => info.playerId == playerId);
	}

	public void saveIntoMemory(PlayerInfo playerInfo) {
		if (playerInfo == null) {
			return;
		}
		// This replaces any existing entry for the player, so each player has at most one entry.
		PlayerInfo oldInfo = this.memory.Find (info => info.playerId == playerInfo.playerId);
		if (oldInfo != null) {
			this.memory.Remove (oldInfo);
		}
		this.memory.Add (playerInfo);
	}

	public void fetchPlayerInfo(int playerId, System.Action<PlayerInfo> completion, bool forceRefresh = false) {
		PlayerInfo info = null;
		// A cache hit calls completion synchronously, before this method returns; otherwise it
		// runs later from a server callback.
		if (!forceRefresh) {
			info = this.loadFromMemory (playerId);
			if (info != null) {
				if (completion != null) {
					completion (info);
				}
				return;
			}
		}

		System.Action<Hashtable> successCompletion = successInfo => {
			// saveIntoMemory ignores null, so a response without playerInfo caches nothing but
			// still passes null to completion.
			info = successInfo.valueForKey("playerInfo", (PlayerInfo)null);
			this.saveIntoMemory(info);
			if (completion != null) {
				completion(info);
			}
		};
		System.Action<Hashtable> failCompletion = failureInfo => {
			if (completion != null) {
				completion(null);
			}
		};
		SocketManager.sharedManager().fetchPlayerInfo (playerId, successCompletion, failCompletion); 
	}

	public void fetchPlayerInfoList(List<int> playerIds, System.Action<List<PlayerInfo>> completion, bool forceRefresh = false) {
		List<int> leftPlayerIds = new List<int> ();
		List<PlayerInfo> playerInfoList = new List<PlayerInfo> ();
		if (forceRefresh) {
			// With forceRefresh, every id is requested, and results are appended in the order the
			// server returns them.
			leftPlayerIds = playerIds;
		} else {
			foreach (int playerId in playerIds) {
				PlayerInfo info = this.loadFromMemory (playerId);
				if (info != null) {
					playerInfoList.Add (info);
				} else {
					leftPlayerIds.Add (playerId);
				}
			}
		}
	
		if (leftPlayerIds.Count == 0) {
			if (completion != null) {
				completion (playerInfoList);
			}
			return;
		}

		System.Action<Hashtable> successCompletion = successInfo => {
			List<PlayerInfo> infoList = successInfo.valueForKey("playerList",(List<PlayerInfo>)null);
			if(infoList != null){
				foreach (PlayerInfo info in infoList) {
					if (forceRefresh) {
						playerInfoList.Add (info);
					} else {
						// The position in playerIds restores request order: ids [5,7,9] with 5 and
						// 9 cached give [5,9]; 7 has index 1, below the count of 2, so it is
						// inserted to give [5,7,9].
						int index = playerIds.FindIndex (playerId => playerId == info.playerId);
						if (index < playerInfoList.Count) {
							playerInfoList.Insert (index, info);
						} else {
							playerInfoList.Add (info);
						}
					}
					this.saveIntoMemory(info);
				}
			}
			if (completion != null) {
				completion(playerInfoList);
			}
		};
		// On failure, completion still receives the cached entries, possibly fewer than were
		// requested.
		System.Action<Hashtable> failCompletion = failureInfo => {
			if (completion != null) {
				completion(playerInfoList);
			}
		};
		SocketManager.sharedManager().fetchPlayerInfoList (leftPlayerIds, successCompletion, failCompletion); 
	}

	/// <summary>
	/// get my info.
	/// </summary>
	/// <returns>The my info.</returns>
	public PlayerInfo getMyInfo() {
		UserData user = UserData.current;
		return new PlayerInfo (user.userId) { 
			nickname = user.nickname,
			skinId = user.skinInUse,
			trophy = user.trophy,
			rank = user.rank,
			lv = user.lv
		};
	}

	//------------------------------------------------
	// ISaveIntoFile
	//
	public string getFilePath(){
		string path = Application.persistentDataPath;
		if (!System.IO.Directory.Exists (path)) {
			System.IO.Directory.CreateDirectory (path);
		}
		string filePath = path + "/PlayerInfo";
		return filePath;
	}

	public object serializableData { 
		get { 
			return memory; 
		} 

		set { 
			memory = value as List<PlayerInfo>; 
		}
	}
}
