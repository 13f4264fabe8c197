// Google Mobile Ads: a plain stand-in with only the members that AdmobAdManager calls. With no network
// every request is filled with a blank ad, unless a test sets AdRequest.NoFill; the result of a load,
// and after Show the reward and the close, arrive at the end of the next frame, never inside the call.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public static bool NoFill;

		public class Builder
		{
			public AdRequest Build () { return new AdRequest (); }
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs { }
	public class Reward : EventArgs { }

	public class Ad
	{
		public event EventHandler<EventArgs> OnAdLoaded, OnAdClosed;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<Reward> OnAdRewarded;

		protected void Load ()
		{
			bool noFill = AdRequest.NoFill;
			PlayerLoop.Later (() => {
				if (noFill) {
					OnAdFailedToLoad?.Invoke (this, new AdFailedToLoadEventArgs ());
				} else {
					OnAdLoaded?.Invoke (this, EventArgs.Empty);
				}
			});
		}

		public void Show ()
		{
			PlayerLoop.Later (() => {
				OnAdRewarded?.Invoke (this, new Reward ());
				OnAdClosed?.Invoke (this, EventArgs.Empty);
			});
		}
	}

	public class InterstitialAd : Ad
	{
		public InterstitialAd (string adUnitId) { }
		public void LoadAd (AdRequest request) { Load (); }
		public void Destroy () { }
	}

	public class RewardBasedVideoAd : Ad
	{
		public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd ();
		public void LoadAd (AdRequest request, string adUnitId) { Load (); }
	}
}
