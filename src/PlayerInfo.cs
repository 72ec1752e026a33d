/// <summary>
/// What the client knows of another player. It is the client side of PlayerInfoProto
/// (SocketManager.protoToPlayerInfo maps one to the other) and is kept by PlayerCache, which saves
/// a list of them with BinaryFormatter, hence [Serializable].
/// </summary>
[System.Serializable]
public class PlayerInfo {
	public int playerId;
	public string nickname;
	public int skinId;
	public int lv;
	public int trophy;
	public int rank;
	public bool online;

	public PlayerInfo(int playerId) {
		this.playerId = playerId;
	}
}
