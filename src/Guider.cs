/*
 * Tracks which one-time guides the player has seen as bits of one integer, stored in PlayerPrefs
 * under GuideFlag and loaded in Awake. showGuidePanel opens a guide's panel and marks it done
 * immediately, and isGuideCompleted tests that bit.
 */
using UnityEngine;

public class Guider: MonoBehaviour
{
    public static Guider current;

    /// <summary>
    /// Each member's ordinal is its bit index, from gameGoal at bit 0 to hidePoint at bit 6, so
    /// reordering members would remap saved progress.
    /// </summary>
    public enum kGuideId
    {
        gameGoal,
        move,
        attack,
        supplyBox,
        inventory,
        poisonGas,
        hidePoint
    }

    [SerializeField]
    int flag;

    /*!
     *  \fn    		void Awake()
     *  \brief 		Unity message, 初始化
     *  \details 	
     *	\param 		none
     *  \return 	none
     */

    protected void Awake()
    {
        current = this;
        flag = PlayerPrefs.GetInt("GuideFlag", 0);
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    protected void OnDestroy()
    {
        current = null;
    }

    public bool isGuideCompleted(kGuideId guideId)
    {
        if ((flag & (1 << (int)guideId)) > 0)
        {
            return true;
        }
        return false;
    }

    public void showGuidePanel(kGuideId guideId)
    {
        string guideIdStr = guideId.ToString();
        // Capitalizes the first letter of the enum name, so poisonGas gives GuidePanel_PoisonGas.
        string guidePanelId = string.Format("GuidePanel_{0}", guideIdStr[0].ToString().ToUpper() + guideIdStr.Substring(1));
        CommonUI.createUI(guidePanelId, null);

        flag |= (1 << (int)guideId);
        PlayerPrefs.SetInt("GuideFlag", flag);
        PlayerPrefs.Save();
    }
}
