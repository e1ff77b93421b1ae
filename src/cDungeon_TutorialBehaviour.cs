/*
 * On the player's first landing after each enable, clears the player's queued moves, advances the
 * dungeon tutorial and passes this object's forced-direction settings to the player controller.
 */
using UnityEngine;

//=============================================================================
// Class cDungeon_TutorialBehaviour
//=============================================================================
public class cDungeon_TutorialBehaviour : MonoBehaviour
{
	//=============================================================================
	// Variables
	//=============================================================================
	public bool m_ForceDirection = false;
	public eDirection m_Direction = eDirection.NORTH;
	private bool m_bDone = false;

	//=============================================================================
	// Functions
	//=============================================================================
	//-----------------------------------------------------------------------------
	// Name: OnEnable
	//-----------------------------------------------------------------------------
	private void OnEnable()
	{
		// Re-arms the one-shot landing step each time the object is enabled again.
		m_bDone = false;
	}

	//-----------------------------------------------------------------------------
	// Name: OnPlayerLand
	//-----------------------------------------------------------------------------
	public void OnPlayerLand()
	{
		if (!m_bDone)
		{
			cDungeon_PlayerController.GetInstance().ClearMovementQueue();
			cMasterManager.GetInstance().m_TutorialManager.ProgressTutorial(cTutorialManager.eTutorialIndex.TUTORIAL_DUNGEON);
			// Passes both the flag and the direction; what ForceDirection does with the direction
			// when the flag is false is decided by the player controller.
			cDungeon_PlayerController.GetInstance().ForceDirection(m_ForceDirection, m_Direction);
			m_bDone = true;
		}
	}
}
