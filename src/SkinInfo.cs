/*
 * An avatar skin made of an id and an unlock flag. Names, texts, purchase terms, HP and skill come
 * from the SkinManager table on every access and are never cached. unlockMoneyType is a
 * kMoneyType, the enum that CommonUI.getMoneyIcon turns into an icon name. Only skinId and unlock
 * are fields, so they are the only values Unity serializes. An instance whose id has no table row
 * depends entirely on how SkinManager answers such lookups.
 */
using UnityEngine;
using LitJson;

/*
 * 化身皮肤对象
 */ 
[System.Serializable]
public  class SkinInfo 
{
    public int skinId;
    public bool unlock;
    public SkinInfo(int skinId) {
        this.skinId = skinId;
    }

    public string skinName {
        get {
            return CSVManager<SkinManager>.sharedManager().getName(skinId);
        }
    }

    public string description {
        get {
            return CSVManager<SkinManager>.sharedManager().getDescription(skinId);
        }
    }

    public string story {
        get {
            return CSVManager<SkinManager>.sharedManager().getStory(skinId);
        }
    }

    public string approach {
        get {
            return CSVManager<SkinManager>.sharedManager().getApproach(skinId);
        }
    }

    public string age {
        get {
            return CSVManager<SkinManager>.sharedManager().getAge(skinId);
        }
    }

    public bool canBuy {
        get {
            return CSVManager<SkinManager>.sharedManager().canBuy(skinId);
        }
    }

    public kMoneyType unlockMoneyType {
        get {
            return CSVManager<SkinManager>.sharedManager().getUnlockMoneyType(skinId);
        }
    }

    public int unlockPrice {
        get {
            return CSVManager<SkinManager>.sharedManager().getUnlockPrice(skinId);
        }
    }

    public int hpMax {
        get {
            return CSVManager<SkinManager>.sharedManager().getHp(skinId);
        }
    }

    public int skill {
        get {
            return CSVManager<SkinManager>.sharedManager().getSkill(skinId);
        }
    }
}
