// Stand-in for Chartboost (an ad service, not its code): caching makes an ad available, showing logs and uses it up;
// a shown rewarded video reports its completion.
using System;
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");

		private readonly string name;

		private CBLocation(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
	}

	public static class Chartboost
	{
		private static bool rewardedVideoCached;

		private static bool interstitialCached;

		public static event Action<CBLocation, int> didCompleteRewardedVideo;

		public static bool hasRewardedVideo(CBLocation location)
		{
			return rewardedVideoCached;
		}

		public static void cacheRewardedVideo(CBLocation location)
		{
			rewardedVideoCached = true;
		}

		public static void showRewardedVideo(CBLocation location)
		{
			if (rewardedVideoCached)
			{
				rewardedVideoCached = false;
				Debug.Log("Chartboost: showing rewarded video at " + location);
				// Completion fires at once inside the show call, with reward 0. The real SDK
				// reports it when the video ends, with the set reward.
				didCompleteRewardedVideo?.Invoke(location, 0);
			}
		}

		public static bool hasInterstitial(CBLocation location)
		{
			return interstitialCached;
		}

		public static void cacheInterstitial(CBLocation location)
		{
			interstitialCached = true;
		}

		public static void showInterstitial(CBLocation location)
		{
			if (interstitialCached)
			{
				interstitialCached = false;
				Debug.Log("Chartboost: showing interstitial at " + location);
			}
		}
	}
}
