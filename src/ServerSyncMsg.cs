/*
 * Base for sync messages; it holds only a timestamp.
 */
using UnityEngine;

public class ServerSyncMsg {
    public long timestamp;

	public ServerSyncMsg () {
	}
}
