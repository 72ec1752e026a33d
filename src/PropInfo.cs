/*
 * An inventory entry made of a prop id, a count and an equipped flag. All other attributes come
 * from the PropManager table on each access, keyed by propId. propType casts the table's number to
 * kPropType.
 */
using UnityEngine;
using LitJson;

[System.Serializable]
public  class PropInfo {
	public int propId;
	public int cnt;
    public bool equipping;

    public PropInfo(int propId, int cnt) {
		this.propId = propId;
		this.cnt = cnt;
	}

    public string name
    {
        get
        {
            return CSVManager<PropManager>.sharedManager().getName(propId);
        }
    }

    public string description
    {
        get
        {
            return CSVManager<PropManager>.sharedManager().getDescription(propId);
        }
    }

    public string iconName
    {
        get
        {
            return CSVManager<PropManager>.sharedManager().getIconName(propId);
        }
    }

    public int price
    {
        get
        {
            return CSVManager<PropManager>.sharedManager().getPrice(propId);
        }
    }

    public float  useInterval
    {
        get
        {
            return CSVManager<PropManager>.sharedManager().getUseInterval(propId);
        }
    }

    public int pileLimit
    {
        get
        {
            return CSVManager<PropManager>.sharedManager().getPileLimit(propId);
        }
    }

    public kPropType propType
    {
        get
        {
            return (kPropType)CSVManager<PropManager>.sharedManager().getPropType(propId);
        }
    }

    public int equipmentId
    {
        get {
            return 210001;
        }
    }

    public int heavy {
        get {
            return CSVManager<PropManager>.sharedManager().getHeavy(propId);
        }
    }

    /// <summary>
    /// Runes are the ids from 600101 to 609905, both ends included.
    /// </summary>
    public bool isRune() {
        if (propId >= 600101 &&
            propId <= 609905) {
            return true;
        }
        return false;
    }
}
