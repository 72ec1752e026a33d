/*
 * Runs one battle scene from loading to game end. Awake copies roomId, stageId and battleType from
 * Director's MainSceneConfig and subscribes to the gameStart notification. The Start coroutine
 * then loads the stage additively, waits for fetchGameInfo to build supply boxes, players and
 * poison gas, resets scores and UI in prepareNewGame, and reports ready once
 * LockStepController.current is initialized. The gameStart notification starts the clock, combo
 * and landing coroutines and begins the lock-step, and gameOver stops the timers and destroys the
 * player objects. Other scripts, such as JoyStick, reach this controller through the static
 * current.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Values handed to the scene through Director.current.mainSceneConfig. clear resets them to zero
/// and kBattleType.unknown.
/// </summary>
public class MainSceneConfig
{
    public int roomId;
    public int stageId;
    public kBattleType battleType;

    public void clear()
    {
        roomId = 0;
        stageId = 0;
        battleType = kBattleType.unknown;
    }
}

public class MainSceneController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and nulled in OnDestroy, so it is null before this scene wakes and after it is
    /// torn down.
    /// </summary>
    public static MainSceneController current;
    [Header("UI stuff")]
    public JoyStick joyStick;
    public AttackBtn attackBtn;
    public SkillBtn skillBtn;
    public EmotionBtn emotionBtn;
    public InventoryPanel inventoryPanel;
    public ObserverPanel observerPanel;
    public GodVisionCamera godVisionCamera;
    public ThirdPersonCamera thirdPersonCamera;
    public GameObject playerNode;
    public GameObject supplyNode;
    public UIGrid killBoard;
    public GameObject spawnPointNode;
    public UIProgressBar hpBar;
    public UILabel scoreLabel;
    public UILabel gameCountDownLabel;
    public UILabel comboLabel;
    public UILabel playerNumLabel;
    public GameObject comboNode;
    public PoisonGas poisonGas;
    public UnityEngine.CharacterController moveHelper;
    public UISprite pingIcon;
    public LockStepController lockStepController;    // the battle's lock-step, minimap and banner, reached through .current
    public MiniMap miniMap;
    public ScreenHud screenHud;

    public int roomId;
    public int stageId;
    public int gameTime;
    public int gameCountDown;
    public int score;
    public int combo;
    public int highCombo;
    public int totalKill;
    public float comboTime;
    public bool isGaming;
    public bool alreadyRevive;
    public kGameStatus gameStatus;
    public kBattleType battleType;
    /// <summary>
    /// Keyed by playerId and filled by initGame. A repeated id replaces the earlier player.
    /// </summary>
    public Dictionary<int, Player> players = new Dictionary<int, Player>();
    public List<SupplyBox> supplyBoxes;

    private Coroutine gameTimeTask;
    private Coroutine comboTimeTask;
    private Coroutine showComboTask;
    public Texture2D screenShot;
    private PrepareGamePanel preparePanel;

    protected void Awake()
    {
        current = this;

        //init data from Director
        MainSceneConfig cfg = Director.current.mainSceneConfig;
        this.roomId = cfg.roomId;
        this.stageId = cfg.stageId;
        this.battleType = cfg.battleType;

        NotificationCenter.DefaultCenter().addObserver(this, "gameStart", didRecvNotify_gameStart);

        // Fog of war on the god-vision camera is on only when isNightStage is true.
        var fow = this.godVisionCamera.GetComponent<FoW.FogOfWar>();
        if (fow != null)
        {
            if (this.isNightStage())
            {
                fow.enabled = true;
            }
            else
            {
                fow.enabled = false;
            }
        }
    }

    /// <summary>
    /// Each step waits for the previous one. The stage must be loaded before initGame looks up
    /// SupplyBox tags, HidePoints and spawn points, and prepareNewGame counts the players initGame
    /// created. The progress panel goes to 50, 80 and 90 here, and to 100 in gameStart.
    /// </summary>
    IEnumerator Start()
    {
        preparePanel = CommonUI.createUI<PrepareGamePanel>(null, null);
        //load stage
        yield return StartCoroutine(this.loadStageTask());
        preparePanel.percent = 50.0f;
        //init game data
        yield return StartCoroutine(this.initGame());
        //wait a frame for game objects init
        yield return 0;

        preparePanel.percent = 80.0f;
        //prepare battle env
        prepareNewGame();

        //until everyting is ready, notify server
        yield return new WaitUntil(()=> LockStepController.current.isInitialized);
        preparePanel.percent = 90.0f;
        this.gameStatus = kGameStatus.ready;
        SocketManager.sharedManager().readyForGame(this.roomId, null, null);
    }

    // Update is called once per frame
    void Update()
    {
    }

    protected void OnDestroy()
    {
        current = null;
        // screenShot is created in code by captureScreenShot, so it is destroyed here with the
        // scene.
        GameObject.Destroy(this.screenShot);
        NotificationCenter.DefaultCenter().removeObserver(this);
    }

    IEnumerator loadStageTask()
    {
        string stageName = string.Format("Stage_{0}", stageId);
        // The additive load keeps this scene alive. Making the stage the active scene places
        // later-instantiated objects into it, and SpawnPointRoot is looked up only after the stage
        // exists.
        yield return SceneManager.LoadSceneAsync(stageName, LoadSceneMode.Additive);
        var scene = SceneManager.GetSceneByName(stageName);
        SceneManager.SetActiveScene(scene);

        this.spawnPointNode = GameObject.Find("SpawnPointRoot");
    }

    IEnumerator doGameTimeTask()
    {
        // The loop ends at most about a second after gameStatus leaves ongoing, or when gameOver
        // or gameStart stops it.
        while (this.gameStatus == kGameStatus.ongoing)
        {
            playerNumLabel.text = string.Format("{0}", this.playerNode.transform.childCount);
            yield return new WaitForSeconds(1.0f);
            this.gameTime++;
            if (this.gameCountDown > 0)
            {
                // The countdown is derived from lock-step turns rather than the local gameTime.
                // For example, playTurnIdx 600 with turnInterval 0.1 gives 300 − 60 = 240, shown
                // as 04:00. Once the value reaches zero or below, updates stop.
                this.gameCountDown = 300 - (int)(LockStepController.current.playTurnIdx * LockStepController.current.turnInterval);
                System.TimeSpan ts = new System.TimeSpan(0, 0, this.gameCountDown);
                this.gameCountDownLabel.text = string.Format("{0:d2}:{1:d2}", (int)ts.TotalMinutes, ts.Seconds);
            }

            refreshPingIcon();
        }
    }

    /// <summary>
    /// While comboTime is positive, it counts down each frame. Every second of combo time, the
    /// combo gained in that second is compared with a threshold that starts at 10. A larger gain
    /// takes a screenshot and raises the threshold to that gain, so later shots need a bigger
    /// burst. For example, combo 5 → 17 is a gain of 12, which is over 10, so a shot is taken and
    /// the threshold becomes 12. When comboTime runs out, combo resets to 0.
    /// </summary>
    IEnumerator doComboTimeTask()
    {
        float screenShotTime = 0.0f;
        int screenShotComboStart = 0;
        int screenShotComboEnd = 0;
        int screenShotComboThreshold = 10;
        while (this.isGaming)
        {
            yield return 0;

            if (this.comboTime > 0)
            {
                this.comboTime -= Time.deltaTime;
                screenShotTime += Time.deltaTime;

                if (screenShotTime > 1.0f)
                {
                    screenShotComboEnd = this.combo;
                    if (screenShotComboEnd - screenShotComboStart > screenShotComboThreshold)
                    {
                        //capture screen shot, once the frame is drawn
                        yield return new WaitForEndOfFrame();
                        captureScreenShot();
                        screenShotComboThreshold = screenShotComboEnd - screenShotComboStart;
                    }
                    screenShotTime = 0.0f;
                    screenShotComboStart = this.combo;
                }
            }
            else
            {
                this.combo = 0;
                screenShotTime = 0.0f;
                screenShotComboStart = 0;
                screenShotComboEnd = 0;
            }
        }
    }

    /// <summary>
    /// Resets score, timer, HP and inventory UI before each player's own prepareNewGame. A
    /// countdown of 300 is read as seconds, so the label starts at 05:00.
    /// </summary>
    public void prepareNewGame()
    {
        this.score = 0;
        this.gameTime = 0;
        this.gameCountDown = 300;
        Supply.spawnId = 0;
        this.scoreLabel.text = "0";
        System.TimeSpan ts = new System.TimeSpan(0, 0, this.gameCountDown);
        this.gameCountDownLabel.text = string.Format("{0:d2}:{1:d2}", (int)ts.TotalMinutes, ts.Seconds);
        this.alreadyRevive = false;
        current.hpBar.value = 1.0f;
        this.inventoryPanel.showInventoryList();
        this.inventoryPanel.showArmorList();
        this.inventoryPanel.showWeaponList();
        this.inventoryPanel.refreshHeavyLabel();
        this.playerNumLabel.text = string.Format("Player:{0}", this.playerNode.transform.childCount + 1);

        //enter prepare state
        foreach (var player in this.players.Values)
        {
            player.prepareNewGame();
        }
    }

    public void gameStart()
    {
        this.isGaming = true;
        this.preparePanel.percent = 100.0f;
        godVisionCamera.target = Character.current.transform;
        this.gameStatus = kGameStatus.ongoing;
        // Any running clock or combo coroutine is stopped first, so a repeated gameStart does not
        // run two copies.
        if (null != gameTimeTask)
        {
            StopCoroutine(gameTimeTask);
        }
        this.gameTimeTask = StartCoroutine(this.doGameTimeTask());
        if (null != this.comboTimeTask)
        {
            StopCoroutine(this.comboTimeTask);
        }
        this.comboTimeTask = StartCoroutine(this.doComboTimeTask());

        StartCoroutine(this.doLandingTask());

        LockStepController.current.begin();
    }

    IEnumerator doLandingTask()
    {
        moveHelper.enabled = false;
        // The character starts 20 units above its spawn point. moveHelper stays disabled while the
        // position is set directly, and is re-enabled after landing.
        Vector3 srcPos = Character.current.transform.position + new Vector3(0, 20, 0);
        Vector3 dstPos = Character.current.transform.position;
        Character.current.transform.position = srcPos;

        //waiting the prepare ui disappear
        yield return new WaitUntil(()=> null == preparePanel);
        GameObject parasuit = null;
        GameObject prefab = CommonUI.loadPrefabFromAssetBundle("Effects", "ParasuitEffect");
        if(prefab != null)
        {
            parasuit = GameObject.Instantiate(prefab);
            CommonUI.addChild(Character.current.gameObject, parasuit);
        }

        float elapsed = 0f;
        while (elapsed < 2.0f)
        {
            // Lerp over two seconds. For example, at elapsed 1 the character is 10 units above its
            // spawn point.
            Character.current.transform.position = Vector3.Lerp(srcPos, dstPos, elapsed / 2.0f);
            elapsed += Time.deltaTime;
            yield return 0;
        }

        GameObject.Destroy(parasuit);

        // Stick and buttons are enabled only after landing, so the player cannot act during the
        // descent. newestPos is then synced to the landed position.
        this.joyStick.setEnable(true);
        this.attackBtn.setEnable(true);
        this.skillBtn.setEnable(true);
        Character.current.newestPos = Character.current.transform.position;
        this.moveHelper.enabled = true;

        if(!Guider.current.isGuideCompleted(Guider.kGuideId.gameGoal))
        {
            Guider.current.showGuidePanel(Guider.kGuideId.gameGoal);
        }
    }

    public void gameOver()
    {
        // A second call returns at once, so timers are stopped and children destroyed only once
        // per game.
        if (!this.isGaming)
        {
            return;
        }

        this.isGaming = false;
        if (null != gameTimeTask)
        {
            StopCoroutine(gameTimeTask);
        }
        if (null != this.comboTimeTask)
        {
            StopCoroutine(this.comboTimeTask);
        }

        NGUITools.DestroyChildren(playerNode.transform);
    }

    public void addScore(int deltaScore)
    {
        this.score += deltaScore;
        // Each call adds one to totalKill, whatever deltaScore is.
        this.totalKill++;
        this.scoreLabel.text = this.score.ToString();
    }

    IEnumerator doShowComboTask()
    {
        this.comboNode.SetActive(true);
        this.comboLabel.text = this.combo.ToString();
        var tweenScale = this.comboNode.GetComponent<TweenScale>();
        if (tweenScale != null)
        {
            tweenScale.enabled = true;
            tweenScale.ResetToBeginning();
            tweenScale.PlayForward();
        }

        // The combo display hides itself three seconds after each showing.
        yield return new WaitForSeconds(3.0f);
        this.comboNode.SetActive(false);
    }

    public void captureScreenShot()
    {
        // The texture is sized to the screen on first capture and reused afterwards.
        if (null == screenShot)
        {
            screenShot = new Texture2D(Screen.width, Screen.height);
        }

        screenShot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenShot.Apply();
    }

    private void refreshPingIcon()
    {
        var ping = LockStepController.current.ping;
        // For example, a ping of 250 is not above 350 but is above 200, so the icon is UI_Ping02.
        if (ping > 350)
        {
            this.pingIcon.spriteName = "UI_Ping03";
        }
        else if (ping > 200)
        {
            this.pingIcon.spriteName = "UI_Ping02";
        }
        else
        {
            this.pingIcon.spriteName = "UI_Ping01";
        }
    }

    private void initSupplyBox()
    {
        if (null == this.supplyBoxes)
        {
            this.supplyBoxes = new List<SupplyBox>();
        }
        this.supplyBoxes.Clear();

        var boxNodes = GameObject.FindGameObjectsWithTag("SupplyBox");
        if (boxNodes != null)
        {
            for (int i = 0; i < boxNodes.Length; i++)
            {
                // Box uids start at 1 and follow the order FindGameObjectsWithTag returns.
                SupplyBox box = boxNodes[i].AddComponent<SupplyBox>();
                box.uid = i + 1;
                this.supplyBoxes.Add(box);
            }
        }
    }

    IEnumerator initGame()
    {
        if (null == this.supplyBoxes)
        {
            this.supplyBoxes = new List<SupplyBox>();
        }
        this.supplyBoxes.Clear();

        // Every child of the HidePoints object gets a HidePoint component, which makes its trigger
        // callbacks run.
        var hidePointNode = GameObject.Find("HidePoints");
        if (hidePointNode != null)
        {
            for (int i = 0; i < hidePointNode.transform.childCount; i++)
            {
                var pt = hidePointNode.transform.GetChild(i);
                pt.gameObject.AddComponent<HidePoint>();
            }
        }

        bool done = false;
        SocketManager.sharedManager().fetchGameInfo(this.roomId, (Hashtable successInfo) =>
        {
            //task_1: init supply box
            var boxNodes = GameObject.FindGameObjectsWithTag("SupplyBox");
            if (boxNodes != null)
            {
                Dictionary<int, PropInfo> boxDict = successInfo["boxDict"] as Dictionary<int, PropInfo>;
                for (int i = 0; i < boxNodes.Length; i++)
                {
                    var boxNode = boxNodes[i];
                    // The box id is parsed from the node name after its first ten characters. Ids
                    // present in boxDict activate and bind the box, and others are hidden.
                    // AddMissingComponent reuses a SupplyBox already on the node.
                    int boxId = System.Convert.ToInt32(boxNode.name.Substring(10));
                    if(boxDict.ContainsKey(boxId))
                    {
                        boxNode.SetActive(true);
                        SupplyBox box = boxNode.AddMissingComponent<SupplyBox>();
                        box.uid = boxId;
                        box.propInfo = boxDict[boxId];
                        this.supplyBoxes.Add(box);
                    }
                    else
                    {
                        boxNode.SetActive(false);
                    }
                }
            }

            //task_2: init player
            var playerPrefab = Resources.Load("Prefab/Player") as GameObject;
            // Players spawn only if the spawn root, the spawnDict entry and the player prefab all
            // exist. Spawn indices with no matching SpawnPoint_ child are skipped.
            if (null != this.spawnPointNode && successInfo.ContainsKey("spawnDict") && null != playerPrefab)
            {
                Dictionary<int, PlayerSpawnInfo> playerSpawnDict = successInfo["spawnDict"] as Dictionary<int, PlayerSpawnInfo>;
                foreach (var pair in playerSpawnDict)
                {
                    int spawnPointIdx = pair.Key;
                    PlayerSpawnInfo playerSpawn = pair.Value;
                    string spawnPointNodeName = string.Format("SpawnPoint_{0}", spawnPointIdx);
                    var spawnPoint = spawnPointNode.transform.Find(spawnPointNodeName);
                    if (null != spawnPoint)
                    {
                        var playerObj = GameObject.Instantiate(playerPrefab);
                        CommonUI.addChild(this.playerNode, playerObj);
                        playerObj.transform.position = spawnPoint.position;
                        Player player = null;
                        // The local user's object gets Character and everyone else gets
                        // OtherPlayer. Both are stored in players as Player.
                        if (playerSpawn.playerInfo.playerId == UserData.current.userId)
                        {
                            player = playerObj.AddComponent<Character>();
                            playerObj.name = string.Format("me_{0}", playerSpawn.playerInfo.nickname);
                        }
                        else
                        {
                            player = playerObj.AddComponent<OtherPlayer>();
                            playerObj.name = string.Format("player_{0}", playerSpawn.playerInfo.nickname);
                        }
                        player.playerId = playerSpawn.playerInfo.playerId;
                        player.playerInfo = playerSpawn.playerInfo;
                        player.runeSlots = playerSpawn.runeList;
                        player.team = playerSpawn.team;
                        this.players[player.playerId] = player;
                    }
                }
            }

            //task_3: init game
            Vector3 gasBeginPos = successInfo.valueForKey<Vector3>("gasPos", Vector3.zero);
            createPoisonGas(gasBeginPos);

            // Setting done releases the WaitUntil below, so initGame finishes only after this
            // success callback has run.
            done = true;
            return;
        }, null);

        //until initializing data successfully
        yield return new WaitUntil(()=> done);
    }

    public Player findPlayer(int playerId)
    {
        Player player = null;
        // TryGetValue leaves player null for an unknown id, so callers get null rather than an
        // exception.
        this.players.TryGetValue(playerId, out player);
        return player;
    }

    public SupplyBox findSupplyBox(int boxId)
    {
        // Returns the first box with a matching uid, or null when there is none.
        return this.supplyBoxes.Find((SupplyBox box) =>
        {
            return box.uid == boxId;
        });
    }

    public Supply findSupply(int supplyId)
    {
        // The search walks supplyNode's children on every call.
        var supplys = this.supplyNode.GetComponentsInChildren<Supply>();
        if (supplys != null)
        {
            foreach (var supply in supplys)
            {
                if (supply.uid == supplyId)
                {
                    return supply;
                }
            }
        }
        return null;
    }

    private void createPoisonGas(Vector3 beginPos)
    {
        // If the prefab cannot be loaded, no gas is created and poisonGas keeps its previous
        // value.
        var aoe = Resources.Load("Prefab/PoisonGas") as GameObject;
        if (null == aoe)
        {
            return;
        }
        var aoeObj = GameObject.Instantiate(aoe);
        aoeObj.transform.position = Vector3.zero;
        this.poisonGas = aoeObj.GetComponent<PoisonGas>();
        this.poisonGas.beginPos = beginPos;
    }

    void didRecvNotify_gameStart(Notification noti)
    {
        this.gameStart();
    }


    /// <summary>
    /// Driven by a UIToggle and reads UIToggle.current. True switches to the third-person camera
    /// with name boards at 2, and false switches to god vision at 2.5. The same flag is then given
    /// to the joystick and the attack button.
    /// </summary>
    public void onVisionChange()
    {
        var character = Character.current;
        var flag = UIToggle.current.value;
        if (flag)
        {
            thirdPersonCamera.gameObject.SetActive(true);
            godVisionCamera.gameObject.SetActive(false);
            foreach (var player in players.Values)
            {
                player.adjustNameBoardHeight(2);
            }
        }
        else
        {
            thirdPersonCamera.gameObject.SetActive(false);
            godVisionCamera.gameObject.SetActive(true);
            foreach (var player in players.Values)
            {
                player.adjustNameBoardHeight(2.5f);
            }
        }

        this.joyStick.thirdPersionVision = flag;
        this.attackBtn.thirdPersionVision = flag;
    }

    public void onFireLockChange()
    {
        // The fire lock is set to the opposite of the toggle's value.
        this.attackBtn.fireLock = !UIToggle.current.value;
    }

    /// <summary>
    /// Hides every control and the inventory, then shows the observer panel.
    /// </summary>
    public void enterObserveMode()
    {
        this.joyStick.gameObject.SetActive(false);
        this.attackBtn.gameObject.SetActive(false);
        this.inventoryPanel.gameObject.SetActive(false);
        this.skillBtn.gameObject.SetActive(false);
        this.emotionBtn.gameObject.SetActive(false);

        observerPanel.gameObject.SetActive(true);
    }

    public bool isNightStage()
    {
        // Stage ids above 12000 count as night. Awake uses this to switch fog of war on.
        return stageId > 12000;
    }
}
