// Stand-in for the Google Mobile Ads SDK for Unity (GoogleMobileAds.Api): rewarded video and interstitial
// ads. No video is shown: a rewarded video counts as watched to the end, unless a test sets
// RewardBasedVideoAd.FailNext. Showing either kind pauses and resumes the game, as on a phone.
// (AdPosition, Gender, NativeAdType of this namespace are in src/.)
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

	public class Reward : EventArgs
	{
	}

	public class RewardBasedVideoAd
	{
		static RewardBasedVideoAd sInstance;
		public static RewardBasedVideoAd Instance { get { return sInstance ?? (sInstance = new RewardBasedVideoAd()); } }

		/// <summary>For tests: the next Show is closed before the end (no reward). Cleared by that Show.</summary>
		public static bool FailNext;

		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;

		/// <summary>A full-screen ad takes the app to the background and back, as on a phone.</summary>
		internal static void Away()
		{
			UnityEngine.Engine.Pause(true);
			UnityEngine.Engine.Pause(false);
		}

		public void LoadAd(AdRequest request, string adUnitId) { }
		public bool IsLoaded() { return true; }

		/// <summary>Raises OnAdRewarded then OnAdClosed; only OnAdClosed if FailNext was set.</summary>
		public void Show()
		{
			bool fail = FailNext;
			FailNext = false;
			Away();
			if (!fail && OnAdRewarded != null) OnAdRewarded(this, new Reward());
			if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
		}
	}

	public class InterstitialAd
	{
		public InterstitialAd(string adUnitId) { }
		public void LoadAd(AdRequest request) { }
		public bool IsLoaded() { return true; }
		public void Show()
		{
			Console.WriteLine("Interstitial shown");
			RewardBasedVideoAd.Away();
		}
	}
}
