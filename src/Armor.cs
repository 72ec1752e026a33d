/*
 * Base component for worn equipment: it holds the armor's data and the Player wearing it. Each
 * slot has an empty subclass, and boots add left and right objects.
 */
using UnityEngine;

public class Armor : MonoBehaviour
{
    public ArmorInfo info;
    public Player owner;

    virtual protected void Start()
    {
    }

    virtual protected void Update()
    {
    }
}

public class Helmet : Armor
{
}

public class BreastPlate : Armor
{
}

public class Cuish : Armor
{
}

public class Boot : Armor
{
    public GameObject left;
    public GameObject right;
}
