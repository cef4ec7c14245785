// Stand-in for Unity Ads (an ad service, not its code): ready once initialised on a supported platform; showing an ad
// logs it and reports Finished. Also declares the Social Platforms namespaces that the game only names in `using`.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Finished,
		Skipped,
		Failed
	}

	public class ShowOptions
	{
		public bool pause;

		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		private static bool initialized;

		public static bool isSupported = true;

		public static bool allowPrecache;

		public static void Initialize(string appId, bool testMode)
		{
			initialized = true;
		}

		public static bool isReady(string zone)
		{
			return isSupported && initialized;
		}

		public static void Show(string zone, ShowOptions options)
		{
			Debug.Log("Unity Ads: showing " + (zone ?? "default") + " ad");
			options.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	internal class Namespace
	{
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	internal class Namespace
	{
	}
}
