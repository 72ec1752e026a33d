using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Rewarded-ad entry point. playAds stores the callbacks and shows an ad when one is ready; the
/// success callback runs when it was watched to the end, the failure callback otherwise.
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
		Advertisement.Initialize(gameId, enableTestMode);
	}

	protected void OnDestroy()
	{
		current = null;
	}

	public void playAds(kRewardType type ,AdsCallback success, AdsController.AdsCallback failure)
	{		
		this.successCallback = success;
		this.failureCallback = failure;
		if (!Advertisement.IsReady())
		{
			OSD.showHintOsd("Ads not ready");
			return;
		}
		ShowOptions options = new ShowOptions();
		options.resultCallback = delegate (ShowResult result)
		{
			if (result == ShowResult.Finished) runSuccessCallback();
			else runFailureCallback();
		};
		Advertisement.Show(options);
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
