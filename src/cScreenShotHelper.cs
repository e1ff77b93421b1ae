/*
 * Shares a screenshot with a localized message, one request at a time. TakeScreenshot arms a flag,
 * records which share button asked and enables the component. On the camera's next OnPostRender
 * the message template for that button has its tags filled in and is handed to FatApp, which
 * captures the screen and opens the share sheet. The render after that finds the flag cleared,
 * resets the type and disables the component again.
 */
using UnityEngine;
using System.Text;

public class cScreenShotHelper : MonoBehaviour
{
	/// <summary>
	/// Set by TakeScreenshot and cleared at the end of OnPostRender, so each request shares at most
	/// once.
	/// </summary>
	private bool m_bTakeScreenshot = false;
	/// <summary>
	/// COUNT stands for no pending request.
	/// </summary>
	private cButton.eButton m_Type = cButton.eButton.COUNT;

	#region Share constants
	/// <summary>
	/// Placeholders in the localized templates; the store link tag is always replaced with an empty
	/// string.
	/// </summary>
	private const string m_ScoreTag = "[SCORE]";
	private const string m_CharacterNameTag = "[CHARACTER_NAME]";
	private const string m_SetNameTag = "[CharacterSet]";
	private const string m_StoreLinkTag = "[Store Link]";
	#endregion

	//============================================================================
	//  PUBLIC METHODS
	//============================================================================
	// initial message
	public void TakeScreenshot(cButton.eButton type)
	{
		m_bTakeScreenshot = true;
		m_Type = type;
		enabled = true;
	}

	//============================================================================
	//  PRIVATE METHODS
	//============================================================================
	// after rendering is done this will copy the texture out, 
	// MUST be attached to a camera as a script component
	void OnPostRender()
	{
		// No pending request: turns the component back off until TakeScreenshot is called again.
		if(!m_bTakeScreenshot)
		{
			m_Type = cButton.eButton.COUNT;
			enabled = false;
			return;
		}

		if(m_Type == cButton.eButton.GAME_RESULT_SHARE)
		{
			StringBuilder shareText = new StringBuilder();
			shareText.Append(I2.Loc.ScriptLocalization.Sharing.ShareScore);
			shareText.Replace(m_ScoreTag, cSaveDataComponent_Stats.GetInstance().GetStatAsInt(cSaveDataComponent_Stats.eStats.PLAYER_SCORE,
				cSaveDataComponent_Stats.eStatType.PREVIOUS_TEMP_STAT).ToString());
			shareText.Replace(m_StoreLinkTag, string.Empty);
			shareScreenshot(shareText.ToString());
		}
		else if(m_Type == cButton.eButton.SET_UNLOCKED_SHARE)
		{
			StringBuilder shareText = new StringBuilder();
			cCharacterManager.cCharacterItem lastAwardedCharacter = cMasterManager.GetInstance().m_CharacterManager.GetLastAwardedCharacter();
			// Without a character the set name tag stays in the text, yet the share still goes
			// ahead.
			if (lastAwardedCharacter == null)
			{
				Debug.LogError("Unable to share this set; no character found");
				shareText.Append(I2.Loc.ScriptLocalization.Sharing.ShareSet);
				shareText.Replace(m_StoreLinkTag, string.Empty);
			}
			else
			{
				shareText.Append(I2.Loc.ScriptLocalization.Sharing.ShareSet);
				shareText.Replace(m_SetNameTag, cMasterManager.GetInstance().m_CharacterManager.GetSetName(lastAwardedCharacter.m_Set));
				shareText.Replace(m_StoreLinkTag, string.Empty);
			}
			shareScreenshot(shareText.ToString());
		}
		else if(m_Type == cButton.eButton.SHARE_CHARACTER_SHARE)
		{
			StringBuilder shareText = new StringBuilder();
			cCharacterManager.cCharacterItem lastAwardedCharacter = cMasterManager.GetInstance().m_CharacterManager.GetLastAwardedCharacter();
			if (lastAwardedCharacter == null)
			{
				Debug.LogError("Unable to share this character; no character found");
				shareText.Append(I2.Loc.ScriptLocalization.Sharing.ShareCharacter);
				shareText.Replace(m_StoreLinkTag, string.Empty);
			}
			else
			{
				shareText.Append(I2.Loc.ScriptLocalization.Sharing.ShareCharacter);
				shareText.Replace(m_CharacterNameTag, cMasterManager.GetInstance().m_CharacterManager.GetCharacterName(lastAwardedCharacter.m_SoomlaID));
				shareText.Replace(m_StoreLinkTag, string.Empty);
			}
			shareScreenshot(shareText.ToString());
		}

		// Cleared even when the type matched none of the branches, so an unknown type shares
		// nothing.
		m_bTakeScreenshot = false;
	}

	private void shareScreenshot(string shareText)
	{
		var app = ElneRex.FatApp.GetInstance();
		var subject = app.m_GameName;
		var texture = app.TakeScreenshot();
		// The game name becomes the subject and SHARE_APP_URL the link.
		app.ShowShareSheet(shareText, subject, texture, app.SHARE_APP_URL);
	}
}
