// Stand-in for the Chartboost SDK: no network; a cache fills at once, and a shown ad prints one
// line and raises the events a viewer's watching would.
using System;

namespace ChartboostSDK
{
	public enum CBLocation { Default }

	public enum CBImpressionError { Internal }

	public static class Chartboost
	{
		public static bool interstitialCached, rewardedVideoCached;

		public static event Action<CBLocation> didCacheInterstitial, didDisplayInterstitial, didCloseInterstitial, didDismissInterstitial, didClickInterstitial;
		public static event Action<CBLocation> didCacheRewardedVideo, didDisplayRewardedVideo, didCloseRewardedVideo, didDismissRewardedVideo, didClickRewardedVideo, willDisplayVideo;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial, didFailToLoadRewardedVideo;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;

		public static void cacheInterstitial(CBLocation location)
		{
			interstitialCached = true;
			didCacheInterstitial?.Invoke(location);
		}

		/// <summary>
		/// The location is ignored: one flag serves every location, whereas the Chartboost SDK
		/// keeps a cache per location.
		/// </summary>
		public static bool hasInterstitial(CBLocation location) => interstitialCached;

		public static void showInterstitial(CBLocation location)
		{
			Console.WriteLine("chartboost: interstitial shown");
			interstitialCached = false;
			didDisplayInterstitial?.Invoke(location);
			didCloseInterstitial?.Invoke(location);
		}

		public static void cacheRewardedVideo(CBLocation location)
		{
			rewardedVideoCached = true;
			didCacheRewardedVideo?.Invoke(location);
		}

		public static bool hasRewardedVideo(CBLocation location) => rewardedVideoCached;

		public static void showRewardedVideo(CBLocation location)
		{
			Console.WriteLine("chartboost: rewarded video shown");
			rewardedVideoCached = false;
			didDisplayRewardedVideo?.Invoke(location);
			didCompleteRewardedVideo?.Invoke(location, 1);
			didCloseRewardedVideo?.Invoke(location);
		}
	}
}
