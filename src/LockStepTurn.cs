/*
 * Serializable turn: an index plus its ordered command list, as the lockstep controller sends,
 * caches and receives it. Before a turn is sent, its two combine methods shrink the list in place.
 */
using Melsarel.SimpleUdp;
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LockStepTurn
{
	public int turnIdx;
    public List<LockStepCmd> cmdList = new List<LockStepCmd>();

    /// <summary>
    /// Keeps only the last move command and leaves all other commands in place and in order.
    /// Example: [move A, attack, move B] becomes [attack, move B]. playerId plays no part in the
    /// choice.
    /// </summary>
    public void combineMoveCmds()
    {
        if(cmdList == null || cmdList.Count == 0)
        {
            return;
        }
        List<LockStepCmd> moveCmds = cmdList.FindAll(cmd => kLockStepAction.move == cmd.action);
        if(moveCmds != null && moveCmds.Count > 0)
        {
            for (int i = 0; i < moveCmds.Count; i++)
            {
                LockStepCmd cmd = moveCmds[i];
                if (i < moveCmds.Count - 1)
                {
                    cmdList.Remove(cmd);
                }
            }
        }
    }

    /// <summary>
    /// Trims faceDirection commands the same way, so only the last one survives.
    /// </summary>
    public void combineFaceCmds()
    {
        if(cmdList == null || cmdList.Count == 0)
        {
            return;
        }
        List<LockStepCmd> moveCmds = cmdList.FindAll(cmd => kLockStepAction.faceDirection == cmd.action);
        if(moveCmds != null && moveCmds.Count > 0)
        {
            for (int i = 0; i < moveCmds.Count; i++)
            {
                LockStepCmd cmd = moveCmds[i];
                if (i < moveCmds.Count - 1)
                {
                    cmdList.Remove(cmd);
                }
            }
        }
    }
}
