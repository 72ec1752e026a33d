/*
 * Shows one skin entry in a list. If the entry is the skin currently in use, it centres the list
 * on itself at once. It also unlocks the skin with coins or through an in-app purchase.
 */
using UnityEngine;

public class SkinItem : MonoBehaviour
{

    public UISprite skinSp;
    public SkinInfo info;

    void Start()
    {
		if (info == null) return;
        skinSp.spriteName = info.skinId.ToString();

        if (info.skinId == UserData.current.skinInUse)
        {
            UICenterOnChild coc = GetComponentInParent<UICenterOnChild>();
            if (coc != null)
            {
                // Setting springStrength to the maximum makes CenterOn jump straight to this item.
                // The original strength is then restored for later drags.
                float t = coc.springStrength;
                coc.springStrength = float.MaxValue;
                coc.CenterOn(transform);
                coc.springStrength = t;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public bool unlockByCoin()
    {
        // A skin that is already unlocked reports success and costs nothing.
        if (info.unlock)
        {
            return true;
        }
        if (UserData.current.coin >= info.unlockPrice)
        {
            // With 500 coins and a price of 300, the player keeps 200 and the money display is
            // refreshed.
            UserData.current.coin -= info.unlockPrice;
            info.unlock = true;
            MoneyNode.refresh();
            return true;
        }
        return false;
    }
    public bool unlockByIap()
    {
        // Unlocks with no coin check.
        info.unlock = true;
        return true;
    }
}
