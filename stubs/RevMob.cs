// Stand-in for RevMob (an ad service, not its code): a session reports to its listener object by name, as the real
// SDK does; its ads log what they show and call the listener back.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public interface IRevMobListener
{
}

public class RevMob
{
	private readonly string listener;

	private RevMob(string listener)
	{
		this.listener = listener;
	}

	public static RevMob Start(Dictionary<string, string> appIds, string listenerObjectName)
	{
		RevMob session = new RevMob(listenerObjectName);
		session.Tell("SessionIsStarted");
		return session;
	}

	internal void Tell(string callback, string adType = null)
	{
		Engine.Objects.FirstOrDefault(go => go.name == listener)?.SendMessage(callback, adType);
	}

	public RevMobFullscreen CreateRewardedVideo()
	{
		Tell("RewardedVideoLoaded", "RewardedVideo");
		return new RevMobFullscreen(this);
	}

	public RevMobFullscreen CreateVideo()
	{
		Tell("VideoLoaded", "Video");
		return new RevMobFullscreen(this);
	}

	public RevMobFullscreen CreateFullscreen()
	{
		Tell("AdDidReceive", "Fullscreen");
		return new RevMobFullscreen(this);
	}
}

public class RevMobFullscreen
{
	private readonly RevMob session;

	internal RevMobFullscreen(RevMob session)
	{
		this.session = session;
	}

	public void ShowRewardedVideo()
	{
		Debug.Log("RevMob: showing rewarded video");
		session.Tell("RewardedVideoStarted", "RewardedVideo");
		session.Tell("RewardedVideoCompleted", "RewardedVideo");
	}

	public void ShowVideo()
	{
		Debug.Log("RevMob: showing video");
		session.Tell("VideoStarted", "Video");
		session.Tell("VideoFinished", "Video");
	}

	public void Show()
	{
		Debug.Log("RevMob: showing fullscreen ad");
		session.Tell("AdDisplayed", "Fullscreen");
		session.Tell("UserClosedTheAd", "Fullscreen");
	}
}
