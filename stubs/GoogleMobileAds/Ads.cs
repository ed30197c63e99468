// Stand-in for the Google Mobile Ads (AdMob) service: an ad that is shown prints its unit id and reports closed.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public Builder AddExtra(string key, string value) { return this; }
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public enum AdPosition { Top }

	public class Reward : EventArgs { }

	public class InterstitialAd
	{
		readonly string id;
		bool loaded;
		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd(string adUnitId) { id = adUnitId; }
		public void LoadAd(AdRequest request) { loaded = true; }
		public bool IsLoaded() { return loaded; }
		public void Destroy() { loaded = false; }

		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			Console.WriteLine("[ad] interstitial " + id + " shown");
			if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
		}
	}

	public class BannerView
	{
		readonly string id;

		public BannerView(string adUnitId, AdSize size, AdPosition position) { id = adUnitId; }
		public void LoadAd(AdRequest request) { Console.WriteLine("[ad] banner " + id + " loaded"); }
		public void Show() { Console.WriteLine("[ad] banner " + id + " shown"); }
		public void Hide() { Console.WriteLine("[ad] banner " + id + " hidden"); }
	}

	// One shared rewarded video: shown once per load, it reports the reward, then closed; a test's own call
	// may have the viewer close it before the reward.
	public class RewardBasedVideoAd
	{
		public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();
		public static bool ClosedBeforeReward;
		string id;
		bool loaded;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;

		public void LoadAd(AdRequest request, string adUnitId) { id = adUnitId; loaded = true; }
		public bool IsLoaded() { return loaded; }

		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			Console.WriteLine("[ad] rewarded " + id + " shown");
			if (OnAdRewarded != null && !ClosedBeforeReward) OnAdRewarded(this, new Reward());
			if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
		}
	}
}
