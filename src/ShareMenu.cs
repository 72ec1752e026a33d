/*
 * Share screen. On Start it shows the main scene's screenshot, game time, total kills and best
 * combo, with the level fixed at 1. It also has helpers for blending a watermark into a texture
 * and copying a RenderTexture into a readable Texture2D.
 */
using UnityEngine;

public class ShareMenu : MonoBehaviour
{
    public GameObject notCaptureNode;
    public GameObject wechatSessionBtn;
    public GameObject wechatTimelineBtn;
    public GameObject facebookBtn;
    public UITexture finalTexture;
    public UITexture screenShot;
    public UIPanel screenShotPanel;
    public UILabel timeLabel;
    public UILabel killLabel;
    public UILabel comboLabel;
    public UILabel levelLabel;

    protected void Awake()
    {

    }

    void Start()
    {
        MainSceneController controller = MainSceneController.current;
        this.screenShot.mainTexture = controller.screenShot;

        int spentTime = controller.gameTime;
        int totalKill = controller.totalKill;
        int comboCount = controller.highCombo;

        this.timeLabel.text = spentTime.ToString();
        this.killLabel.text = totalKill.ToString();
        this.comboLabel.text = comboCount.ToString();
        this.levelLabel.text = string.Format("Lv. {0}", 1);

        this.notCaptureNode.SetActive(true);
    }

    void Update()
    {
    }

    protected void OnDestroy()
    {
    }

    Texture2D AddWatermark(Texture2D background, Texture2D watermark)
    {
        int xPos = 0;
        int yPos = 0;

        // The watermark goes in the bottom-left corner. Each pixel blends by the watermark's
        // alpha: 0 keeps the background and 1 replaces it. The background is changed in place and
        // also returned.
        for (int x = xPos; x < watermark.width; x++)
        {
            for (int y = yPos; y < watermark.height; y++)
            {
                Color bgColor = background.GetPixel(x, y);
                Color wmColor = watermark.GetPixel(x - xPos, y - yPos);

                Color final_color = Color.Lerp(bgColor, wmColor, wmColor.a / 1.0f);

                background.SetPixel(x, y, final_color);
            }
        }
        background.Apply();
        return background;
    }

    public static Texture2D GetRTPixels(RenderTexture rt)
    {
        // The active render target is saved and restored around the read, because ReadPixels reads
        // from whatever target is active.
        RenderTexture currentActiveRT = RenderTexture.active;
        RenderTexture.active = rt;
        Texture2D tex = new Texture2D(rt.width, rt.height);
        tex.ReadPixels(new Rect(0, 0, tex.width, tex.height), 0, 0);
        tex.Apply();
        RenderTexture.active = currentActiveRT;
        return tex;
    }
}
