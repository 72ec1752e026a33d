/*
 * Drives the main menu. On Awake it registers itself as the static current instance, attaches a
 * click handler to each menu button, and starts a coroutine that loads the menu environment scene
 * additively behind an opaque fader. When that scene is loaded and made active,
 * reloadCharacterModel places the skin in use at the CharacterPoint object and copies the skin id
 * to the avatar node; then the fader fades in. Each button handler first calls
 * DisableTouch.begin(0.5f), then opens a UI panel or pushes another scene through Director. The
 * ads button adds its coin reward only inside the callback passed to playAds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuSceneController : MonoBehaviour
{
    /// <summary>
    /// 菜单游戏控制器的全局唯一对象
    /// </summary>
    public static MenuSceneController current;

    public GameObject startGameBtn;
    public GameObject settingBtn;
    public GameObject signBtn;
    public GameObject friendBtn;
    public GameObject leaderBorardBtn;
    public GameObject skinBtn;
    public GameObject adsBtn;
    public GameObject shopBtn;
    public GameObject runeBtn;
    public MoneyNode moneyNode;
    public PlayerModel characterModel;
    public AvatarNode avatarNode;    // the menu's avatar and team node, reached through AvatarNode.current
    private string loadedStageName;

    protected void Awake()
    {
        // Assigned before anything else so that objects created from here on can reach the menu
        // through current; OnDestroy clears it again.
        current = this;
        UIEventListener.Get(startGameBtn).onClick = didPressStartGameBtn;
        UIEventListener.Get(settingBtn).onClick = didPressSettingBtn;
        UIEventListener.Get(leaderBorardBtn).onClick = didPressLeaderBoardBtn;
        UIEventListener.Get(signBtn).onClick = didPressSignBtn;
        UIEventListener.Get(friendBtn).onClick = didPressFriendBtn;
        UIEventListener.Get(skinBtn).onClick = didPressSkinBtn;
        UIEventListener.Get(shopBtn).onClick = didPressShopBtn;
        UIEventListener.Get(adsBtn).onClick = didPressAdsBtn;
        UIEventListener.Get(runeBtn).onClick = didPressRuneBtn;
        // The character model is built only at the end of this coroutine, so characterModel stays
        // unset until the environment scene has finished loading.
        StartCoroutine(loadEnvironmentTask());
    }

    // Use this for initialization
    void Start()
    {
        AudioPlayer.current.playMusic("MenuBgm");        
    }

    // Update is called once per frame
    void Update()
    {

    }

    protected void OnDestroy()
    {
        // Clearing the static reference means current does not keep pointing at a destroyed
        // controller after the menu is unloaded.
        current = null;
    }

    void didPressStartGameBtn(GameObject btn)
    {
        DisableTouch.begin(0.5f);
        CommonUI.createUI<BattlePanel>();
    }

    void didPressSettingBtn(GameObject btn)
    {
        DisableTouch.begin(0.5f);
        Director.current.pushScene("SettingScene");
    }

    void didPressLeaderBoardBtn(GameObject btn)
    {
        DisableTouch.begin(0.5f);
        CommonUI.createUI<LeaderBoard>();
    }

    void didPressSignBtn(GameObject btn)
    {
        DisableTouch.begin(0.5f);
        CommonUI.createUI<SignPanel>();
    }

    void didPressFriendBtn(GameObject btn)
    {
        DisableTouch.begin(0.5f);
        CommonUI.createUI<FriendPanel>();
    }

    void didPressSkinBtn(GameObject btn)
    {
        DisableTouch.begin(0.5f);
        Director.current.pushSceneWithEnvironment("SkinScene", "SkinEnvironment");
    }

    void didPressRuneBtn(GameObject btn)
    {
        DisableTouch.begin(0.5f);
        Director.current.pushScene("RuneScene");
    }

    void didPressShopBtn(GameObject btn)
    {
        DisableTouch.begin(0.5f);
        Director.current.pushScene("ShopScene");
    }

    void didPressAdsBtn(GameObject btn)
    {
        DisableTouch.begin(0.5f);
        // The coin reward and the MoneyNode refresh happen only inside the delegate passed as the
        // second argument; the third argument is null.
        AdsController.current.playAds(AdsController.kRewardType.coin, delegate
        {
            UserData.current.coin += AdsController.adsRewardCoin;
            MoneyNode.refresh();
        }, null);
    }

    IEnumerator loadEnvironmentTask()
    {
        var fader = CommonUI.createUI<SceneFader>();
        // Alpha 1 keeps the screen fully covered while the environment scene loads.
        fader.mask.alpha = 1f;
        yield return SceneManager.LoadSceneAsync("MenuEnvironment", LoadSceneMode.Additive);
        // Making the loaded scene active means new objects created without a parent, and that
        // scene's lighting settings, belong to it.
        SceneManager.SetActiveScene(SceneManager.GetSceneByName("MenuEnvironment"));
        // This must run after the load, because GameObject.Find("CharacterPoint") only succeeds
        // once the environment scene exists.
        reloadCharacterModel();

        fader.fadeIn(1f);
    }

    public void reloadCharacterModel()
    {
        // The previous model is destroyed first, so calling this again, for example after a skin
        // change, replaces the model instead of adding another.
        if (characterModel != null)
        {
            GameObject.Destroy(characterModel.gameObject);
        }

        var characterPoint = GameObject.Find("CharacterPoint");
        if (null == characterPoint)
        {
            return;
        }
        // Loads the model for the skin in use with the value 1, which is the same value stored in
        // skinColor below.
        GameObject characterModelRes = CommonUI.loadCharacterModelFromAssetBundle(UserData.current.skinInUse, 1);
        if (null == characterModelRes)
        {
            return;
        }
        var characterModelObj = GameObject.Instantiate(characterModelRes);
        CommonUI.addChild(characterPoint, characterModelObj);
        characterModel = characterModelObj.AddComponent<PlayerModel>();
        characterModel.modelId = UserData.current.skinInUse;
        characterModel.skinColor = 1;

        // The avatar node's item receives the same skin id, so it matches the model shown.
        AvatarNode.current.myItem.info.skinId = UserData.current.skinInUse;
        AvatarNode.current.myItem.refresh();
    }
}
