/*
 * Keeps one persistent manager that loads and shows AdMob interstitial and rewarded video ads,
 * logging each request and show through GAHelper. Each ad type has a loading/loaded flag pair.
 * Request methods do nothing while an ad is loading or loaded, the load events clear loading and
 * set or clear loaded, and closing an ad clears loaded so the next request can run. Handlers are
 * attached just before they can fire and detach themselves. Interstitials are also held back until
 * nextInterstitialTime, which is set 60 seconds ahead in Awake, after an interstitial closes, and
 * after a video reward.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobAdManager : MonoBehaviour {

	public static AdmobAdManager instance;

	InterstitialAd interstitial;
	RewardBasedVideoAd rewardedAd;

	bool interstitialLoading;
	bool interstitialLoaded;
	bool videoLoading;
	bool videoLoaded;

	System.DateTime nextInterstitialTime;

	private string interstitialId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
	private string rewardedVideoId = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";

	void Awake()
	{
		// The first instance survives scene loads, and any later copy destroys its own GameObject,
		// so instance keeps pointing at the first one.
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);
			nextInterstitialTime = System.DateTime.Now.AddSeconds(60);
		}
		else if (instance != this) {
			Destroy (gameObject);
		}
	}

	// Interstitials
	// RequestInterstitial request an interstitial ad, if there is not one loaded already
	public void RequestInterstitial()
	{
		if (!interstitialLoaded && !interstitialLoading) {

			Debug.Log ("Admob  - Request interstitial");
			GAHelper.LogEvent ("Ad Request Sent - Interstitial");

			// Free the previous interstitial.
			if (interstitial != null) {
				// Releases the previous ad's object before the field is overwritten with a new
				// one.
				interstitial.Destroy ();
			}
			// Create an interstitial.
			interstitial = new InterstitialAd(interstitialId);
			// Create an empty ad request.
			AdRequest request = new AdRequest.Builder().Build();
			// Load the interstitial with the request.
			interstitial.LoadAd(request);

			interstitial.OnAdLoaded += OnInterstitialLoaded;
			interstitial.OnAdFailedToLoad += OnInterstitialFailed;

			interstitialLoading = true;
		}
	}

	// When an interstitial is loaded, you can show it
	public void ShowInterstitial()
	{
		if (interstitialLoaded) {
			// Compare is positive only when now is later than nextInterstitialTime. Before that,
			// the call does nothing and the loaded ad stays ready for a later call.
			if(System.DateTime.Compare(System.DateTime.Now, nextInterstitialTime) > 0)
			{
				Debug.Log ("Admob  - Show interstitial");
				GAHelper.LogEvent ("Ad Shown - Interstitial");
				interstitial.Show ();
				// The close handler is added on each show and removes itself, so it runs once for
				// each ad shown.
				interstitial.OnAdClosed += OnInterstitialClosed;
			}
		}
	}

	// Handle interstitial events.
	void OnInterstitialLoaded (object o, System.EventArgs e)
	{
		interstitialLoading = false;
		interstitialLoaded = true;
		Debug.Log ("Admob  - interstitial loaded");

		// Both load handlers are removed on either outcome, so the next request adds exactly one
		// fresh pair.
		interstitial.OnAdLoaded -= OnInterstitialLoaded;
		interstitial.OnAdFailedToLoad -= OnInterstitialFailed;
	}

	void OnInterstitialFailed (object o, AdFailedToLoadEventArgs e)
	{
		interstitialLoading = false;
		interstitialLoaded = false;
		Debug.Log ("Admob  - interstitial load fail");

		interstitial.OnAdLoaded -= OnInterstitialLoaded;
		interstitial.OnAdFailedToLoad -= OnInterstitialFailed;
	}

	void OnInterstitialClosed(object o, System.EventArgs e)
	{
		interstitial.OnAdClosed -= OnInterstitialClosed;
		Debug.Log ("Admob  - interstitial closed");
		interstitialLoaded = false;
		nextInterstitialTime = System.DateTime.Now.AddSeconds(60);
	}

	// Rewarded Video
	// RequestRewardedVideo request a rewarded video ad, if it is not loaded already
	public void RequestRewardedVideo()
	{
		if (!videoLoaded && !videoLoading) {
			Debug.Log ("Admob  - Request rewarded video");
			GAHelper.LogEvent ("Ad Request Sent - Video");

			// Instance is one shared object, so handlers added to it stay attached until they are
			// removed.
			rewardedAd = RewardBasedVideoAd.Instance;
			AdRequest request = new AdRequest.Builder().Build();
			rewardedAd.LoadAd(request, rewardedVideoId);

			rewardedAd.OnAdLoaded += RewardedVideoLoaded;
			rewardedAd.OnAdFailedToLoad += RewardedVideoFailed;

			videoLoading = true;
		}
	}

	// when the video is loaded, show it
	void RewardedVideoLoaded (object o, System.EventArgs e)
	{
		videoLoading = false;
		videoLoaded = true;
		Debug.Log ("Admob  - Rewarded video loaded");

		rewardedAd.OnAdLoaded -= RewardedVideoLoaded;
		rewardedAd.OnAdFailedToLoad -= RewardedVideoFailed;

		// The video is shown as soon as it loads, so a single RequestRewardedVideo call both loads
		// and plays it.
		ShowRewardedVideo ();
	}

	void RewardedVideoFailed (object o, GoogleMobileAds.Api.AdFailedToLoadEventArgs e)
	{
		videoLoading = false;
		videoLoaded = false;
		Debug.Log ("Admob  - Rewarded video load fail");

		rewardedAd.OnAdLoaded -= RewardedVideoLoaded;
		rewardedAd.OnAdFailedToLoad -= RewardedVideoFailed;
	}

	public void ShowRewardedVideo()
	{
		if (videoLoaded) {
			Debug.Log ("Admob  - Rewarded video show");
			GAHelper.LogEvent ("Ad Shown  - Video");

			rewardedAd.Show ();
			rewardedAd.OnAdClosed += RewardedVideoClosed;
			rewardedAd.OnAdRewarded += RewardedVideoGiveReward;
		}
	}

	void RewardedVideoClosed(object o, System.EventArgs e)
	{
		rewardedAd.OnAdClosed -= RewardedVideoClosed;
		// A video closed before its reward was earned still drops the reward handler.
		rewardedAd.OnAdRewarded -= RewardedVideoGiveReward;
		Debug.Log ("Admob  - Rewarded video closed");
		videoLoaded = false;
	}

	void RewardedVideoGiveReward(object o, Reward r)
	{
		rewardedAd.OnAdRewarded -= RewardedVideoGiveReward;
		Debug.Log ("Admob  - Rewarded video give reward");
		// Earning a reward pushes the next interstitial back to 60 seconds from now.
		nextInterstitialTime = System.DateTime.Now.AddSeconds (60);
	}

	// on destroy, destroy the interstitial
	void OnDestroy()
	{
		if (interstitial != null) {
			interstitial.Destroy ();
		}
	}
}
