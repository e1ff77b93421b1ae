/*
 * Handles touch input while the player is sailing. It registers with the master input manager for
 * as long as it exists. A horizontal swipe becomes a lane change, and a tap leaves the pause
 * screen.
 */
using UnityEngine;

public class cSailing_InputManager : MonoBehaviour, IReceiveInput
{
	public int m_MinSwipeDistance;
	
	void Awake()
	{
		// Registering in Awake is paired with unregistering in OnDestroy, so this receiver is
		// removed once its object is destroyed.
		cMasterManager.GetInstance().m_InputManager.RegisterInputReceiver( this, true );
	}

	void OnDestroy()
	{
		cMasterManager.GetInstance().m_InputManager.RegisterInputReceiver( this, false );
	}

	public float GetMinimumSwipeLength()
	{
		return m_MinSwipeDistance;
	}

	public void ProcessTapDown( Vector2 position )
	{
	}

	public void ProcessTapUp( Vector2 start, Vector2 end )
	{
		// Taps are ignored while a page transition runs; otherwise a tap on the pause screen swaps
		// it for the resume screen.
		if( cMasterManager.GetInstance().m_UIManager.IsTransitioning() == false && cMasterManager.GetInstance().m_UIManager.IsPageActive( cPage.ePage.PAUSE_SCREEN ) )
		{
			cMasterManager.GetInstance().m_UIManager.HidePage( cPage.ePage.PAUSE_SCREEN );
		    cMasterManager.GetInstance().m_UIManager.ShowPage( cPage.ePage.RESUME_PLAY_SCREEN );
		}
	}

	public void ProcessSwipe( Vector2 start, Vector2 end )
	{
		// Only the x direction counts: a swipe whose start and end x are equal is treated as left.
		if( start.x < end.x )
		{
			cSailing_PlayerManager.GetInstance().ChangeLane( cSailing_PlayerManager.eDirection.RIGHT, false );
		}
		else
		{
			cSailing_PlayerManager.GetInstance().ChangeLane( cSailing_PlayerManager.eDirection.LEFT, false );
		}
	}
}
