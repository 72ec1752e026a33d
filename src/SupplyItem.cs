using UnityEngine;

public class SupplyItem : MonoBehaviour
{

    public UISprite supplySp;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Both actions always return false.
    /// </summary>
    public bool levelUp()
    {
        return false;
    }
    public bool buy()
    {
        return false;
    }
}
