// Stand-in for the platform's social service (Game Center on iOS, Google Play Games on Android): sign-in answers as a signed-in test player would, the rest is printed.
using System;
using UnityEngine;

public static class NativeSocialService
{
	public const string TEST_PLAYER_NAME = "TestPlayer";

	static bool s_bSignedIn = false;

	public static void SignIn(string service, Action<bool> onDone)
	{
		s_bSignedIn = true;
		Debug.Log("[" + service + "] signed in as " + TEST_PLAYER_NAME);
		onDone(true);
	}

	public static void SignOut(string service)
	{
		s_bSignedIn = false;
		Debug.Log("[" + service + "] signed out");
	}

	public static void ReportScore(string service, string leaderboardID, long score, Action<bool> onDone)
	{
		Debug.Log("[" + service + "] report score " + score + " to leaderboard " + leaderboardID);
		onDone(s_bSignedIn);
	}

	public static void LoadScores(string service, string leaderboardID, string playerScope, string timeScope, Action<bool> onDone)
	{
		Debug.Log("[" + service + "] load scores of leaderboard " + leaderboardID + " (" + playerScope + ", " + timeScope + ")");
		onDone(s_bSignedIn);
	}

	public static void ShowLeaderboard(string service, string leaderboardID)
	{
		Debug.Log("[" + service + "] show leaderboard " + leaderboardID);
	}

	public static void ShowAchievements(string service)
	{
		Debug.Log("[" + service + "] show achievements");
	}
}
