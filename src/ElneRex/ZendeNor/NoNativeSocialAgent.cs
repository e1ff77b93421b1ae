namespace ElneRex.ZendeNor
{
	/// <summary>
	/// The agent before a platform manager registers: never logged in, every action does nothing.
	/// </summary>
	public class NoNativeSocialAgent : NativeSocialAgent
	{
		public string SocialName
		{
			get { return string.Empty; }
		}

		public bool IsLoggedIn()
		{
			return false;
		}

		public void DoLogInButtonAction()
		{
		}

		public void DoLogOutButtonAction()
		{
		}

		public void ShowAchievements()
		{
		}

		public void ShowLeaderboard(string name)
		{
		}
	}
}
