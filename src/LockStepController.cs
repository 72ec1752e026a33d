/*
 * Runs the client side of a lockstep loop on two clocks. After begin, a System.Timers.Timer packs
 * the commands queued through addCmdToSendBuffer into a numbered turn about every turnInterval,
 * sends it, and corrects its own drift against a stopwatch. FixedUpdate on the main thread plays
 * received turns from recvBuffer strictly in index order, groups each turn's commands per player
 * and spreads the turn over frameNumPerTurn frames. When the next turn is missing, play freezes
 * (frameLocked), the buffering threshold rises, and a coroutine refetches turns and reconnects,
 * ending the game after repeated failures. sendBuffer is shared with the timer thread under
 * sendBufferLock.
 */
using Melsarel.SimpleUdp;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Timers;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class LockStepController : MonoBehaviour
{

	/// <summary>
	/// Set in Awake and cleared in OnDestroy; the instance that woke last is the one held here.
	/// </summary>
	public static LockStepController current;

	public float fixedTime;

	public float frameInterval = 1/60f;
    public float turnInterval = 1/20f;			
	//常规模式时60fps里面含3帧输出一次，快速模式时60fps里面含1帧输出一次
    public int frameNumPerTurn = kFrameNumPerTurnNormal;		
	public const int kFrameNumPerTurnNormal = 3;
	public const int kFrameNumPerTurnFast = 1;

	public int playTurnIdx;			//主循环正在处理的帧编号
	public int sendTurnIdx;			//定时器循环正在处理的帧编号
	public bool fastMode;			//默认正常模式，在快速模式下输出帧调整到每秒钟60次，即每秒60fps
    public bool frameLocked;		//帧锁定主要发生在一些人掉队的情况下
	public bool useTcp;				//实时控制UDP掉线时使用TCP同步
	public bool isInitialized;		//初始化完成

    public List<LockStepCmd> sendBuffer = new List<LockStepCmd>();					//发送缓冲区
    public Dictionary<int, LockStepTurn> recvBuffer = new Dictionary<int, LockStepTurn>();					//接收缓冲区
	public Dictionary<int, LockStepTurn> sentCache = new Dictionary<int, LockStepTurn>();					//已发送缓存

	/// <summary>
	/// Position within the current turn, from 0 to frameNumPerTurn - 1. A new turn is taken from
	/// recvBuffer only when it is 0.
	/// </summary>
	int frameIdx;		//记录当前正在处理的是当前第几帧
	DateTime testTime;
	DateTime testTimeBuf;
	/// <summary>
	/// Number of consecutive buffered turns needed to leave a frame lock. setLockThreashold caps it
	/// at 10; it grows by one per lock and shrinks after long runs without gaps.
	/// </summary>
	public int lockThreashold;
	int enterFastThreashold;
	int exitFastThreashold;
	[SerializeField]
	int smoothCnt;

    Dictionary<int, List<LockStepCmd>> assortedCmds = new Dictionary<int, List<LockStepCmd>>();		//筛选后的指令按照角色分组
	System.Timers.Timer sendTimer;
	Stopwatch sendWatch = new Stopwatch();
	Stopwatch pingWatch = new Stopwatch();
	object sendTimerLock = new object();
	object sendBufferLock = new object();
	public object recvBufferLock = new object();
	/// <summary>
	/// Index of the sent turn whose round trip is being timed; 0 means no measurement is running.
	/// </summary>
	int pingWatchBeginTurn;
	public int ping;
	[SerializeField]
	int alignedTurnIdx;
	
	public bool isEnable;

	protected void Awake()
	{
		current = this;
		// Elapsed fires on a thread-pool thread, not on Unity's main thread, so the send path
		// locks the state it shares.
		sendTimer = new System.Timers.Timer(turnInterval * 1000);
		sendTimer.AutoReset = true;
		sendTimer.Elapsed += sendTimerCallback;
	}

	/// <summary>
	/// Waits for the UDP hello, or the TCP fallback, before marking the controller initialized. It
	/// starts frame-locked with a threshold of 1, so play waits until turn playTurnIdx is in
	/// recvBuffer. Sending does not start here; begin starts it.
	/// </summary>
	IEnumerator Start()
	{
		yield return StartCoroutine(udpSayHello());
		setLockThreashold(1);
		alignedTurnIdx = 0;
		frameLocked = true;
		isInitialized = true;
		InvokeRepeating("heartbeatTask", 1, 10);
	}

	/// <summary>
	/// Ends a ping measurement once playback reaches the timed turn, so ping is the time from
	/// sending that turn to playing it. While the turn is still pending after 500 ms, ping reads
	/// 500, but the stopwatch keeps running.
	/// </summary>
	void Update()
	{
		if(pingWatchBeginTurn > 0)
		{
			if(pingWatchBeginTurn <= playTurnIdx)
			{
				ping = (int)pingWatch.ElapsedMilliseconds;
				pingWatchBeginTurn = 0;
				pingWatch.Stop();
			}
			else
			{
				if(pingWatch.ElapsedMilliseconds > 500)
				{
					ping = 500;
				}
			}
		}
	}

	void FixedUpdate()
	{
		// Nothing is played before begin sets isEnable.
		if(!isEnable)
		{
			return;
		}
		processFrame();
	}

    protected void OnDestroy()
    {
		current = null;
		sendTimer.Stop();
		sendWatch.Stop();
		CancelInvoke();
	}
	
	public void begin()
	{
		sendTimer.Start();
		sendWatch.Start();
		isEnable = true;
	}

    /// <summary>
    /// Reschedules the timer so that sends stay on a grid anchored at the last alignment. Example
    /// with 50 ms turns: after the 4th send since alignment, expectTime is 200. If the stopwatch
    /// reads 210, the send is 10 ms late and the next interval becomes 40 ms. At 270 the result is
    /// -20, and the floor applies.
    /// </summary>
    void sendTimerCallback(System.Object obj, ElapsedEventArgs e)
    {
		// sendTimerLock keeps this from interleaving with alignSendTurn, which resets the same
		// counters.
		lock(sendTimerLock)
		{
			processSend();
			int turnIntervalMs = (int)(turnInterval * 1000);
			int expectTime = (sendTurnIdx - alignedTurnIdx) * turnIntervalMs;
			double elapsedTime = sendWatch.Elapsed.TotalMilliseconds - expectTime;
			double newTime = turnIntervalMs - elapsedTime;
			// A send that falls a whole turn behind is made at once; the interval must stay positive.
			sendTimer.Interval = Math.Max(newTime, 1);
		}
	}

	/// <summary>
	/// Treats a disconnection as a loss: it stops sending, ends the match and shows a hint. The
	/// hint's button disconnects the room channel and returns to MenuScene.
	/// </summary>
	void dropped()
	{
		gameOver();
		MainSceneController ms = MainSceneController.current;

		ms.gameStatus = kGameStatus.lose;
		ms.gameOver();

        OSD osd = OSD.showHintOsd(Localization.Get("ui_error_gameDisconnected"));
        osd.btn1Block = () => {
            Destroy(osd.gameObject);
            SocketManager.sharedManager().roomChannel.disconnectFromServer(null);
            Director.current.replaceScene("MenuScene");
        };
    }

	/// <summary>
	/// Example: val 1 gives lockThreashold 1, so fast mode starts at 4 buffered turns and ends
	/// below 2. A val of 12 is capped to 10.
	/// </summary>
	void setLockThreashold(int val)
	{
		if(val > 10)
		{
			lockThreashold = 10;
		}
		else
		{
			lockThreashold = val;
		}
		enterFastThreashold = lockThreashold + 3;
		exitFastThreashold = lockThreashold + 1;
		smoothCnt = 0;
	}

    /// <summary>
    /// Called once per FixedUpdate. At frameIdx 0 a new turn is loaded; if that locks, frameIdx
    /// stays 0 and the load is retried on the next call. Move commands are applied on every frame
    /// of the turn. Other commands are applied once, on frame frameNumPerTurn / 2: frame 1 of 3 in
    /// normal mode, frame 0 in fast mode.
    /// </summary>
    void processFrame()
	{
		if(frameIdx == 0)
		{
			processTurn();
		}

		if(frameLocked)
		{
			return;
		}
		
        foreach (KeyValuePair<int, List<LockStepCmd>> pair in assortedCmds)
        {
            int playerId = pair.Key;
            List<LockStepCmd> cmds = pair.Value;
            Player player = MainSceneController.current.findPlayer(playerId);
            if (player != null)
            {
                foreach (LockStepCmd cmd in cmds)
				{
					kLockStepAction action = cmd.action;
					switch(action)
					{
						case kLockStepAction.move:
							player.actAsCmd(cmd);
							break;
						default:
							if(frameIdx == frameNumPerTurn / 2)
							{
								player.actAsCmd(cmd);
							}
							break;
					}
				}
            }
        }
		
        // After the turn's last frame the grouped commands are dropped, so the next frame 0 starts
        // from an empty set.
        if (frameNumPerTurn == frameIdx + 1)
        {
            frameIdx = 0;
			assortedCmds.Clear();
		}
		else
		{
			frameIdx++;
		}
	}

	void processSend()
	{
		sendTurnToServer();
		sendTurnIdx++;
	}

	/// <summary>
	/// Drains the send buffer into a turn numbered sendTurnIdx and keeps only its last move command
	/// and last face command. It then sends the turn and caches it in sentCache by index. A ping
	/// measurement starts only when none is running.
	/// </summary>
	void sendTurnToServer()
	{
		LockStepTurn turn = new LockStepTurn();
		turn.turnIdx = sendTurnIdx;
		// Copying and clearing under one lock means a command added during a send goes into the
		// next turn and is not lost between the copy and the Clear.
		lock(sendBufferLock)
		{
			foreach(LockStepCmd cmd in sendBuffer)
			{
				turn.cmdList.Add(cmd);
			}
			sendBuffer.Clear();
		}
		turn.combineMoveCmds();
		turn.combineFaceCmds();
		SocketManager.sharedManager().sendLockStepTurn(MainSceneController.current.roomId, turn, null, null);
		if(pingWatchBeginTurn == 0)
		{
			pingWatchBeginTurn = sendTurnIdx;
			pingWatch.Reset();
			pingWatch.Start();
		}
		sentCache[turn.turnIdx] = turn;
	}

	public bool addCmdToSendBuffer(LockStepCmd cmd)
	{
		lock(sendBufferLock)
		{
			sendBuffer.Add(cmd);
		}
		return true;
	}

	/// <summary>
	/// Consumes turn playTurnIdx and no other; later turns wait in recvBuffer. A missing turn locks
	/// play, raises the threshold by one and starts recovery, so after each gap more turns must be
	/// buffered before play resumes.
	/// </summary>
	void processTurn()
	{
		checkFrameLock();
		if(frameLocked)
		{
			return;
		}
		// The mode is chosen before the turn is split into frames, so the move steps in
		// combineMoveCmds use the frame count this turn will actually play.
		checkFastMode();
		
		LockStepTurn turn = null;
		recvBuffer.TryGetValue(playTurnIdx, out turn);
		if(turn != null)
		{
			assortTurnCmds(turn.cmdList);
			lock(recvBufferLock)
			{
				recvBuffer.Remove(turn.turnIdx);
			}
			// Called before playTurnIdx advances, so its playTurnIdx + 1 is the next turn to play.
			adjustLockThreadhold();
			playTurnIdx++;
		}
		else
		{
			if(!frameLocked)
			{
				frameLocked = true;
				setLockThreashold(lockThreashold + 1);
				StartCoroutine(tryToSolveFrameLock());
			}
		}
	}

	/// <summary>
	/// Unlocks only when turns playTurnIdx through playTurnIdx + lockThreashold - 1 are all
	/// buffered. Example: threshold 3 at turn 20 needs turns 20, 21 and 22. A threshold of 0
	/// unlocks at once.
	/// </summary>
	void checkFrameLock()
	{
		if(frameLocked)
		{
			bool unlock = true;
			for(int i=0;i<lockThreashold;i++)
			{
				if(!recvBuffer.ContainsKey(playTurnIdx + i))
				{
					unlock = false;
					break;
				}
			}
			if(unlock)
			{
				frameLocked = false;
			}
		}
	}

	/// <summary>
	/// Switches between the two rates with a gap between the switch points. Fast mode starts when
	/// lockThreashold + 3 consecutive turns are buffered and ends as soon as fewer than
	/// lockThreashold + 1 are. A backlog therefore plays at one frame per turn without the mode
	/// flipping every turn.
	/// </summary>
	void checkFastMode()
	{
		if(fastMode)
		{
			bool downToNormal = false;
			for(int i=0;i<exitFastThreashold;i++)
			{
				if(!recvBuffer.ContainsKey(playTurnIdx + i))
				{
					downToNormal = true;
					break;
				}
			}
			if(downToNormal)
			{
				fastMode = false;
				frameNumPerTurn = kFrameNumPerTurnNormal;
			}
		}
		else
		{
			bool upToFast = true;
			for(int i=0;i<enterFastThreashold;i++)
			{
				if(!recvBuffer.ContainsKey(playTurnIdx + i))
				{
					upToFast = false;
					break;
				}
			}
			if(upToFast)
			{
				fastMode = true;
				frameNumPerTurn = kFrameNumPerTurnFast;
			}
		}
	}

	/// <summary>
	/// smoothCnt must exceed 100, so the threshold drops by one after 101 consecutive turns whose
	/// next turn was ready. setLockThreashold then resets the count, and a single late turn resets
	/// it as well. The threshold does not go below 0.
	/// </summary>
	void adjustLockThreadhold()
	{
		if(recvBuffer.ContainsKey(playTurnIdx + 1))
		{
			if(lockThreashold > 0)
			{
				smoothCnt++;
				if(smoothCnt > 100)
				{
					setLockThreashold(lockThreashold - 1);
				}
			}
		}
		else
		{
			smoothCnt = 0;
		}
	}

	/// <summary>
	/// Groups the turn's commands by playerId, keeping their order within each player, then trims
	/// the move commands per player.
	/// </summary>
	void assortTurnCmds(List<LockStepCmd> cmds)
    {
		assortedCmds.Clear();
        foreach (LockStepCmd cmd in cmds)
        {
            List<LockStepCmd> subCmds = null;
			assortedCmds.TryGetValue(cmd.playerId, out subCmds);
            if (subCmds == null)
            {
                subCmds = new List<LockStepCmd>();
				assortedCmds.Add(cmd.playerId, subCmds);
			}
            subCmds.Add(cmd);
        }
		combineMoveCmds();
	}

	/// <summary>
	/// If the played turn has no commands from the local user, puts back the move command this
	/// client sent for that turn, taken from sentCache. Either way the turn's entry is removed from
	/// sentCache.
	/// </summary>
	void checkMyTurn()
	{
        if(assortedCmds.ContainsKey(UserData.current.userId))
        {
			sentCache.Remove(playTurnIdx);
			return;
		}
		LockStepTurn turn = null;
		sentCache.TryGetValue(playTurnIdx, out turn);
		if(turn != null)
		{
			LockStepCmd moveCmd = turn.cmdList.Find(cmd => cmd.action == kLockStepAction.move);
			if(moveCmd != null)
			{
				List<LockStepCmd> subCmds = new List<LockStepCmd>();
				subCmds.Add(moveCmd);
				assortedCmds.Add(UserData.current.userId, subCmds);
				Debug.Log("check my turn");
			}
		}
		sentCache.Remove(playTurnIdx);
	}

	/// <summary>
	/// For each known player, the local user's move commands are removed from the played turn.
	/// Every other player keeps only its last move, and that command's target in offset is replaced
	/// by a per-frame step from the current position. Example: target (6,0,3), player at (0,0,0)
	/// and 3 frames give (2,0,1). A remote player without move commands is set not moving.
	/// </summary>
	void combineMoveCmds()
    {
		MainSceneController mainCtl = MainSceneController.current;
		foreach(var pair in mainCtl.players)
        {
			int pid = pair.Key;
			Player player = pair.Value;
			if(assortedCmds.ContainsKey(pid))
            {
				List<LockStepCmd> cmds = assortedCmds[pid];
                if (player.playerId == UserData.current.userId)        /* 此次执行指令融入本人移动指行 */
                {
                    cmds.RemoveAll(cmd => kLockStepAction.move == cmd.action);
                }
                else                                        /* 合并多个移动指令 */
				{
					List<LockStepCmd> moveCmds = cmds.FindAll(cmd => kLockStepAction.move == cmd.action);
					if(moveCmds == null || moveCmds.Count == 0)
					{
						player.setMoving(false);
					}
					else
					{
						for(int i=0;i<moveCmds.Count;i++)
						{
							LockStepCmd cmd = moveCmds[i];
							if(i < moveCmds.Count - 1)
							{
								cmds.Remove(cmd);
							}
							else
							{
								Vector3 lastPos = cmd.offset;
								cmd.offset = (lastPos - player.transform.position) / frameNumPerTurn;
							}
						}
					}
				}
            }
			else
			{
				if(player.playerId != UserData.current.userId)
				{
					player.setMoving(false);
				}
			}
        }
	}

	/// <summary>
	/// Restarts send numbering just after turnIdx, re-anchors the drift correction there and resets
	/// the next interval to a full turn.
	/// </summary>
	public void alignSendTurn(int turnIdx)
	{
		lock(sendTimerLock)
		{
			sendTurnIdx = turnIdx + 1;
			alignedTurnIdx = sendTurnIdx;
			sendWatch.Stop();
			sendWatch.Reset();
			sendWatch.Start();
			sendTimer.Interval = turnInterval * 1000;
		}
	}

	/// <summary>
	/// Requests turns from playTurnIdx to sendTurnIdx and stores each one not yet played, replacing
	/// any buffered turn with the same index. A failure is not reported; the caller sees it only as
	/// a lock that persists.
	/// </summary>
	IEnumerator fetchLostTurns()
	{
        bool done = false;
		Debug.Log("LockStepController=> fetchLostTurns");
        int roomId = MainSceneController.current.roomId;
        SocketManager.sharedManager().fetchLockStepTurns(roomId, playTurnIdx, sendTurnIdx, (Hashtable successInfo)=>{
            List<LockStepTurn> turns = successInfo.valueForKey<List<LockStepTurn>>("turnList", null);
            if (turns != null)
            {
                lock (recvBufferLock)
                {
                    for (int i = 0; i < turns.Count; i++)
                    {
                        LockStepTurn turn = turns[i];
                        // playTurnIdx may have advanced while the request was pending, and
                        // processTurn only ever looks up playTurnIdx, so an older turn would never
                        // be removed.
                        if(turn.turnIdx >= playTurnIdx)
                        {
                            recvBuffer[turn.turnIdx] = turn;
                        }
                    }
                }
            }
            done = true;
        }, (Hashtable failureInfo) =>
        {
            done = true;
        });
		yield return new WaitUntil(() => done);
	}

	/// <summary>
	/// If the hello fails, lockstep switches to TCP. useTcp stays true afterwards, and the outcome
	/// of the TCP switch itself is not checked.
	/// </summary>
	IEnumerator udpSayHello()
	{
        bool done = false;
        int roomId = MainSceneController.current.roomId;
		Debug.Log("LockStepController=> say hello");
		SocketManager.sharedManager().sendHelloToLockstepServer(roomId, () =>
		{
			done = true;
		}, () => {
			useTcp = true;
			done = true;
		});
		yield return new WaitUntil(() => done);

		if (useTcp)
		{
			done = false;
			SocketManager.sharedManager().switchToLockStepTcp(roomId, (Hashtable successInfo) =>
			{
				done = true;
			}, (Hashtable failureInfo) => {
				done = true;
			});
			yield return new WaitUntil(() => done);
		}
	}

    /// <summary>
    /// Resets the room channel socket, then binds the user again. Each step waits for its callback,
    /// and a bind failure is ignored.
    /// </summary>
    IEnumerator reconnectServer()
    {
        bool resetDone = false;
        SocketManager.sharedManager().roomChannel.resetSocket(()=>{
            resetDone = true;
        });
        yield return new WaitUntil(() => resetDone);

        bool bindDone = false;
        SocketManager.sharedManager().bindUser_roomChannel((Hashtable successInfo) =>
        {
            bindDone = true;
        }, (Hashtable failureInfo) =>
        {
            bindDone = true;
        });
        yield return new WaitUntil(() => bindDone);
    }

	/// <summary>
	/// First tries a refetch alone, with the UDP hello started alongside but not awaited. If play
	/// is still locked, it runs up to 5 rounds of reconnect, hello and refetch, 5 seconds apart. If
	/// the lock still holds after them, the game is treated as dropped.
	/// </summary>
	IEnumerator tryToSolveFrameLock()
	{
		if(!useTcp)
		{
			StartCoroutine(udpSayHello());
		}
		yield return StartCoroutine(fetchLostTurns());
		checkFrameLock();
		if(!frameLocked)
		{
			yield break;
		}

		//尝试重连lockstep服务器
		Debug.Log("LockStepController=> reconnectServer");
		for(int i=0;i<5;i++)
		{
			yield return StartCoroutine(reconnectServer());
			if(!useTcp)
			{
				yield return StartCoroutine(udpSayHello());
			}
			yield return StartCoroutine(fetchLostTurns());
			checkFrameLock();
			if(!frameLocked)
			{
				yield break;
			}
			yield return new WaitForSeconds(5f);
		}
		checkFrameLock();
		if(frameLocked)
		{
			dropped();
		}
	}

	public void gameOver()
	{
		sendTimer.Stop();
		sendWatch.Stop();
	}

	/// <summary>
	/// Runs every 10 s, started by InvokeRepeating in Start, and does nothing while the room
	/// channel is down.
	/// </summary>
	void heartbeatTask()
	{
		if(SocketManager.sharedManager().roomChannel.isConnected())
		{
			SocketManager.sharedManager().sendHeartbeat_roomChannel();
		}
	}
}
