/*
 * Checks that a command encoded with makeBytes and read back with explainBytes into a fresh
 * LockStepCmd keeps its action and the fields that action carries: offset and flag for a move,
 * target id, damage and flag for a hit.
 */
using UnityEngine;
using Xunit;

public class LockStepCmdTests
{
	static LockStepCmd RoundTrip(LockStepCmd cmd)
	{
		var back = new LockStepCmd();
		back.explainBytes(cmd.makeBytes());
		return back;
	}

	[Fact]
	public void CommandsDecodeToWhatWasEncoded()
	{
		var move = RoundTrip(new LockStepCmd { action = kLockStepAction.move, offset = new Vector3(1.5f, -2f, 3.25f), flag = LockStepCmd.Flag.faceMoveDir });
		Assert.Equal(kLockStepAction.move, move.action);
		Assert.Equal(new Vector3(1.5f, -2f, 3.25f), move.offset);
		Assert.Equal(LockStepCmd.Flag.faceMoveDir, move.flag);

		var hit = RoundTrip(new LockStepCmd { action = kLockStepAction.hitPlayer, targetId = 77, damage = 12, flag = LockStepCmd.Flag.critical });
		Assert.Equal(kLockStepAction.hitPlayer, hit.action);
		Assert.Equal(77, hit.targetId);
		Assert.Equal(12, hit.damage);
		Assert.Equal(LockStepCmd.Flag.critical, hit.flag);
	}
}
