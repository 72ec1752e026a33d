using UnityEngine;

/// <summary>
/// Holds references to an arrow and an icon; it has no behaviour of its own.
/// </summary>
public class EdgeIndicator : MonoBehaviour {

    public GameObject dirArrow;
    public UISprite icon;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
