/*
 * Shows a loading screen for the stage and animates its progress bar toward the externally set
 * percent. Once the bar is full, it waits one more second, destroys itself and starts the stage
 * music.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PrepareGamePanel : MonoBehaviour
{
    public UIProgressBar progressBar;

    public UILabel battleTypeLabel;
    public UITexture bg;

    public float percent;
    public float speed;

    protected void Awake()
    {
        progressBar.value = 0;
        percent = 0;
        speed = 50;
    }

    IEnumerator Start()
    {
        string bgPath = string.Format("Atlas/Texture/PrepareBg/PrepareBg_{0}", MainSceneController.current.stageId);
        bg.mainTexture = TextureLoader.current.loadTexture(bgPath);

        switch (MainSceneController.current.battleType)
        {
            case kBattleType.ranking:
                battleTypeLabel.text = Localization.Get("ui_rankGame");
                break;

            case kBattleType.tournament:
                battleTypeLabel.text = Localization.Get("ui_tournamentGame");
                break;

            default:
                battleTypeLabel.text = string.Empty;
                break;
        }

        yield return new WaitUntil(() => progressBar.value >= 1);
        yield return new WaitForSeconds(1);

        // Destroy takes effect at the end of the frame, so the music lines below still run.
        GameObject.Destroy(gameObject);

        string bgmName = string.Format("GameBgm_{0}", MainSceneController.current.stageId);
        AudioPlayer.current.playMusic(bgmName);
    }

    void Update()
    {
        if (progressBar.value * 100 < percent)
        {
            // percent is on a 0 to 100 scale while the bar runs 0 to 1. With speed 50 the bar
            // fills by half per second, so going from 0 to a percent of 100 takes about two
            // seconds.
            progressBar.value += speed / 100 * Time.deltaTime;
        }
    }

    protected void OnDestroy()
    {
    }
}
