using System.Collections.Generic;

/// <summary>
/// A player of the room and what he enters the battle with, keyed by his spawn point in the game
/// info. The constructor makes playerInfo, so its nickname and skin can be set right after.
/// </summary>
public class PlayerSpawnInfo {
	public PlayerInfo playerInfo;
	public List<PropInfo> runeList;
	public int team;

	public PlayerSpawnInfo(int userId) {
		this.playerInfo = new PlayerInfo(userId);
	}
}
