// Stand-in for Ultimate Mobile (game services and sharing, not its code): the player counts as signed in unless the
// host says otherwise; achievements, scores, the leaderboard and shares are logged.
using UnityEngine;

public class SA_Singleton<T> where T : new()
{
	private static T single;

	public static T Instance
	{
		get { return single == null ? single = new T() : single; }
	}

	public static T instance
	{
		get { return Instance; }
	}
}

public enum UM_ConnectionState
{
	CONNECTED,
	DISCONNECTED
}

public class UM_GameServiceManager : SA_Singleton<UM_GameServiceManager>
{
	public UM_ConnectionState ConnectionSate = UM_ConnectionState.CONNECTED;

	public void UnlockAchievement(string id)
	{
		Debug.Log("Game services: achievement " + id + " unlocked");
	}

	public void SubmitScore(string leaderboardId, long score)
	{
		Debug.Log("Game services: score " + score + " submitted to " + leaderboardId);
	}

	public void ShowLeaderBoardUI(string leaderboardId)
	{
		Debug.Log("Game services: showing leaderboard " + leaderboardId);
	}
}

public static class UM_ShareUtility
{
	public static void FacebookShare(string text, Texture2D texture)
	{
		Debug.Log("Facebook share: " + text + " [" + texture + "]");
	}

	public static void TwitterShare(string text, Texture2D texture)
	{
		Debug.Log("Twitter share: " + text + " [" + texture + "]");
	}
}
