// Stand-in for the Google Mobile Ads plug-in: there is no ad network; a requested ad is loaded
// at once and, when shown, raises its event: a video its rewarded event, an interstitial its closed one.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class Reward : EventArgs { }

	public class RewardBasedVideoAd
	{
		public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();
		int loaded;
		public event EventHandler<Reward> OnAdRewarded;

		/// <summary>Loads one video, and one more to follow the one loaded.</summary>
		public void LoadAd(AdRequest request, string adUnitId)
		{
			loaded = System.Math.Min(loaded + 1, 2);
		}
		public bool IsLoaded() { return loaded > 0; }
		public void Show()
		{
			if (loaded == 0) return;
			loaded--;
			OnAdRewarded?.Invoke(this, new Reward());
		}
	}

	public class InterstitialAd
	{
		bool loaded;
		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd(string adUnitId) { }
		public void LoadAd(AdRequest request) { loaded = true; }
		public bool IsLoaded() { return loaded; }
		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}
}
