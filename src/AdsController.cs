using UnityEngine;

/// <summary>
/// Rewarded-ad entry point. playAds stores the callbacks and shows a hint, and nothing in this
/// class ever calls them.
/// </summary>
public class AdsController : MonoBehaviour 
{
	public static AdsController current;

	public const int adsRewardCoin = 50;

	public string gameId;

	public bool enableTestMode = true;

	private AdsCallback successCallback;
	private AdsCallback failureCallback;

	protected void Awake()
	{
		current = this;
	}

	void Start () 
	{
		
	}

	protected void OnDestroy()
	{
		current = null;
	}

	public void playAds(kRewardType type ,AdsCallback success, AdsController.AdsCallback failure)
	{		
		this.successCallback = success;
		this.failureCallback = failure;
		OSD.showHintOsd("Ads not ready");
	}

	private void runSuccessCallback()
	{
		if(this.successCallback != null)
		{
			this.successCallback();
			// Each callback is cleared after it runs, so it fires at most once per request.
			this.successCallback = null;
		}
	}

	private void runFailureCallback()
	{
		if(this.failureCallback != null)
		{
			this.failureCallback();
			this.failureCallback = null;
		}
	}

	public enum kRewardType
	{
		revive,
		coin
	}

	public delegate void AdsCallback();
}
