/*
 * Battle-type picker. It labels the tournament as locked below level 5 or shows its fee, masks it
 * while in a team, and on a choice asks AvatarNode to start matching and hides itself. Tournament
 * entry needs enough coins; otherwise a not-enough-money popup opens instead, and the fee is
 * charged only later on match success.
 */
using UnityEngine;

public class BattlePanel : MonoBehaviour {

    public static BattlePanel current;

    public GameObject rankGameBtn;
    public GameObject tournamentGameBtn;
    public GameObject tournamentMask;

    public UILabel extraAwardCntLabel;
    public UILabel tournamentLockLabel;
    public UILabel tournamentFeeLabel;

    /// <summary>
    /// Player level from which the tournament opens.
    /// </summary>
    const int kTournamentUnlockLv = 5;
    /// <summary>
    /// Public because AvatarNode deducts this same amount when a tournament match succeeds.
    /// </summary>
    public const int kTournamentFee = 300;

    protected void Awake()
    {
        current = this;
        UIEventListener.Get(rankGameBtn).onClick = didPressRankGameBtn;
        UIEventListener.Get(tournamentGameBtn).onClick = didPressTournamentGameBtn;
    }

    void Start () 
    {
        extraAwardCntLabel.text = UserData.current.extraAwardCnt.ToString();

        tournamentFeeLabel.text = kTournamentFee.ToString();
        if (UserData.current.lv >= kTournamentUnlockLv)
        {
            tournamentFeeLabel.gameObject.SetActive(true);
            tournamentLockLabel.gameObject.SetActive(false);
        }
        else
        {
            tournamentFeeLabel.gameObject.SetActive(false);
            tournamentLockLabel.gameObject.SetActive(true);
        }
            
        // Only turned on here; the mask is never switched off by this panel.
        if (UserData.current.isInTeam())
            tournamentMask.SetActive(true);
    }
	
    void Update () 
    {
	}

    protected void OnDestroy()
    {
        current = null;
    }

    void didPressRankGameBtn(GameObject btn)
    {
        // Blocks input for half a second so a quick double tap cannot start a second request.
        DisableTouch.begin(0.5f);

        startMatching(kBattleType.ranking);
        gameObject.SetActive(false);
    }

    void didPressTournamentGameBtn(GameObject btn)
    {
        // Below the unlock level the press does nothing and the panel stays open.
        if (UserData.current.lv < kTournamentUnlockLv)
            return;

        DisableTouch.begin(0.5f);

        if (UserData.current.hasEnoughMoney(kMoneyType.coin, kTournamentFee))
        {
            startMatching(kBattleType.tournament);
        }
        else
        {
            var ui = CommonUI.createUI<NotEnoughMoney>();
            ui.moneyType = kMoneyType.coin;
            ui.showShopBtn = false;
        }

        // The panel hides whether matching started or the money popup opened.
        gameObject.SetActive(false);
    }

    void startMatching(kBattleType battleType)
    {
        AvatarNode.current.startMatch(battleType);
    }
}
