namespace ElneRex
{
	/// <summary>
	/// The studio's messages: shows the remote message page (ELNEREX_MESSAGE_SCREEN) once the player is on the title
	/// screen, and the studio's interstitial; blocks input (InputBlocker.FFMessage) while that interstitial shows.
	/// </summary>
	public class FFMessageManager
	{
		static FFMessageManager m_Instance;

		bool m_bMessageShowing = false;
		bool m_bInterstitialShowing = false;

		public static FFMessageManager GetInstance()
		{
			if (m_Instance == null)
			{
				m_Instance = new FFMessageManager();
			}
			return m_Instance;
		}

		/// <summary>
		/// An interstitial is showing, or (unless bIgnoreMessageScreen, as for the message page's own buttons) the
		/// message page.
		/// </summary>
		public bool IsBusy(bool bIgnoreMessageScreen)
		{
			return m_bInterstitialShowing || (!bIgnoreMessageScreen && m_bMessageShowing);
		}

		/// <summary>
		/// Shows the unshown remote message when the game waits on the title screen; true when shown.
		/// </summary>
		public bool TryShowMessage()
		{
			cMasterManager master = cMasterManager.GetInstance();
			if (m_bMessageShowing)
			{
				return false;
			}

			if (master.m_GameManager.m_State != cGameManager.eState.TITLE_SCREEN || master.m_GameManager.IsTransitioning()
				|| !master.m_UIManager.IsPageActive(cPage.ePage.TITLE_SCREEN))
			{
				return false;
			}

			m_bMessageShowing = true;
			master.m_UIManager.ShowPage(cPage.ePage.ELNEREX_MESSAGE_SCREEN);
			return true;
		}

		public void MessageClosed()
		{
			m_bMessageShowing = false;
		}

		/// <summary>
		/// Shows the studio's interstitial; unless bForce, not while another message or interstitial is up.
		/// </summary>
		public void ShowInterstitial(bool bForce)
		{
			if (!bForce && IsBusy(false))
			{
				return;
			}

			m_bInterstitialShowing = true;
			cMasterManager.GetInstance().m_InputManager.SetInputBlockerActive(cInputManager.InputBlocker.FFMessage, true);
			AdFrameworkInterface.GetInstance().ShowInterstitial("ElneRex", () => m_bInterstitialShowing = false);
		}
	}
}
