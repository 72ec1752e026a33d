/*
 * Generator the local player turns on by standing within range until elapsed reaches duration.
 * Start builds the effect object from an asset-bundle prefab and uses its first four children as
 * the on, range, repairing and finished effects. It also adds an edge-of-screen icon and a
 * progress bar that follows a point 5 units above the effect object. If the prefab is missing,
 * Start stops early and Update does nothing.
 */
using UnityEngine;

using BestHTTP.SocketIO;

public class Generator : MonoBehaviour {
	public float range;
	public float duration;
	public float elapsed;
	
	public UIProgressBar progressBar;
	private GameObject turnedOnEffect;
	private GameObject rangeEffect;
	private GameObject fixingEffect;
	private GameObject finishFixEffect;
	private UIEdgeOfScreen edgeOfScreen;
	private MainSceneController ctrl;
	
	protected void Awake() {
		ctrl = MainSceneController.current;
	
		// These overwrite any inspector values: 10 s within 5 units turns it on.
		range = 5;
		duration = 10;
	}
	
	// Use this for initialization
	void Start () {
		GameObject prefab = CommonUI.loadPrefabFromAssetBundle("Buildings", string.Format("{0}", 400070));
		if(null == prefab){
			return;
		}
		GameObject effectObj = GameObject.Instantiate(prefab);
		CommonUI.addChild(gameObject, effectObj);
		
		// The prefab's child order decides which object is used as which effect.
		turnedOnEffect = effectObj.transform.GetChild(0).gameObject;
		rangeEffect = effectObj.transform.GetChild(1).gameObject;
		fixingEffect = effectObj.transform.GetChild(2).gameObject;
		finishFixEffect = effectObj.transform.GetChild(3).gameObject;
		
		edgeOfScreen = NGUITools.AddMissingComponent<UIEdgeOfScreen>(gameObject);
		edgeOfScreen.iconName = "UI_IconEle";
		
		GameObject placeholderObj = new GameObject("placeholder");
		CommonUI.addChild(effectObj, placeholderObj);
		placeholderObj.transform.localPosition = new Vector3(0, 5, 0);
			
		progressBar = CommonUI.createUI<UIProgressBar>("GeneratorProgress", null);
		CommonUI.uiFollowObj(progressBar.gameObject, placeholderObj);
	}
	
	// Update is called once per frame
	void Update () {
		// Nothing to show when Start found no effect prefab.
		if(!MainSceneController.current.isGaming || null == progressBar){
			return;
		}
		
		if(isTurnedOn()){
			turnedOnEffect.SetActive(true);
			rangeEffect.SetActive(false);
			fixingEffect.SetActive(false);
			edgeOfScreen.enabled = false;
			
			progressBar.gameObject.SetActive(false);
		} else {
			turnedOnEffect.SetActive(false);
			rangeEffect.SetActive(true);
			edgeOfScreen.enabled = true;
			
			if(isCharacterInRange()){
				fixingEffect.SetActive(true);
				// Progress is kept when the player leaves: after 4 s inside, another 6 s are
				// needed.
				elapsed += Time.deltaTime;
				
				progressBar.transform.localScale = new Vector3(1, 1, 1);
				progressBar.value = elapsed / duration;
				
				// The sound plays once, because from the next frame isTurnedOn is true and this
				// branch no longer runs.
				if(elapsed >= duration){
					AudioPlayer.current.playSound("GeneratorOn", 0.3f);
					finishFixEffect.SetActive(true);
				}
			} else {
				// A zero scale hides the bar while it stays active.
				progressBar.transform.localScale = Vector3.zero;
				fixingEffect.SetActive(false);
			}
		}
	}
	
	protected void OnDestroy() {
		if(null != progressBar){
			Destroy(progressBar.gameObject);
		}
		if(null != edgeOfScreen){
			Destroy(edgeOfScreen);
		}
	}
	
	public bool isCharacterInRange(){
		Vector3 myPos = Character.current.transform.position;
		if(Vector3.Distance(myPos, transform.position) < range){
			return true;
		}
		return false;
	}
	
	public bool isTurnedOn() {
		return elapsed >= duration;
	}
}
