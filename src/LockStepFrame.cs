/*
 * Plain serializable pairing of a frame index with its command list.
 */
using Melsarel.SimpleUdp;
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LockStepFrame
{
	public int frameIdx;
	public List<LockStepCmd> cmdList = new List<LockStepCmd>();
}
