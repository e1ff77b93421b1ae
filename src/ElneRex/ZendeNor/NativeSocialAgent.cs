namespace ElneRex.ZendeNor
{
	/// <summary>
	/// What cNativeSocial.Agent answers: the platform's social service (sign-in, leaderboards, achievements).
	/// </summary>
	public interface NativeSocialAgent
	{
		string SocialName { get; }

		bool IsLoggedIn();
		void DoLogInButtonAction();
		void DoLogOutButtonAction();
		void ShowAchievements();
		void ShowLeaderboard(string name);
		void ReportScore(string name, long score);
		void ReportAchievement(string achievementID, double percentComplete);
	}
}
