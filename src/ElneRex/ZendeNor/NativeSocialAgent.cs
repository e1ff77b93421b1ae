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
	}
}
