/*
 * Receives taps and swipes from the general input manager and fans them out to every registered
 * dungeon input component, in registration order. Awake registers this object as cInputManager's
 * receiver through cMasterManager, and OnDestroy unregisters it; listeners add and remove
 * themselves through AddInput and RemoveInput. Tap-down and swipe events are dropped while
 * Time.timeScale is zero, and swipes are reduced to one of four directions before dispatch.
 */
using UnityEngine;
using System.Collections.Generic;


public class cDungeon_InputManager : MonoBehaviour, IReceiveInput
{

	/// <summary>
	/// Each Awake overwrites this without a duplicate check, and OnDestroy sets it to null.
	/// </summary>
	static cDungeon_InputManager ms_Instance;

	/// <summary>
	/// Returned through GetMinimumSwipeLength, which cInputManager reads once when this object
	/// registers, so later changes take effect only after it registers again.
	/// </summary>
	public float				m_MinSwipeDistance;	

	private List<cDungeon_Input>		m_Inputs					= new List<cDungeon_Input>();
	/// <summary>
	/// Scales horizontal travel when choosing a direction; values above 1 favour horizontal swipes.
	/// </summary>
	public float							m_HorizontalSwipeMagnifier	= 1.0f;


	//***************************************************************************************
	//***************************************************************************************
	void Awake()
	{
		ms_Instance = this;
		cMasterManager.GetInstance().m_InputManager.RegisterInputReceiver(this, true);
	}

	void OnDestroy()
	{
		cMasterManager.GetInstance().m_InputManager.RegisterInputReceiver(this, false);
		ms_Instance = null;
	}

	public static cDungeon_InputManager GetInstance()
	{
		return ms_Instance;
	}

	//***************************************************************************************
	//***************************************************************************************
	public float GetMinimumSwipeLength()
	{
		return m_MinSwipeDistance;
	}


	//***************************************************************************************
	//***************************************************************************************
	public void ProcessTapDown( Vector2 position )
	{
		// A paused game (timeScale 0) ignores tap-down, but tap-up and cancel are forwarded
		// regardless, so listeners can receive a tap-up with no matching tap-down.
		if( Time.timeScale > 0.0f )
		{
			OnTapDown( position );
		}
	}

	//***************************************************************************************
	//***************************************************************************************
	public void ProcessTapUp(Vector2 start, Vector2 end)
	{
		// Only the end point is forwarded; the start is dropped.
		OnTapUp( end );
	}

	//***************************************************************************************
	//***************************************************************************************
	public void ProcessSwipe( Vector2 start, Vector2 end )
	{
		if( Time.timeScale > 0.0f )
		{
			// This is start minus end, so the signs are inverted: negative y means the finger
			// moved up the screen, and negative x means it moved right.
			Vector2 swipeVector = start - end;
			
			// Ties go vertical. Example with magnifier 1.5: dx 40 and dy 50 compares 50 with 60,
			// so the swipe is horizontal; with magnifier 1 it would be vertical.
			bool bVertical = Mathf.Abs(swipeVector.y) >= Mathf.Abs(swipeVector.x * m_HorizontalSwipeMagnifier);
			
			if (bVertical)
			{
				//up
				if( swipeVector.y < 0.0f )
				{
					OnUpSwipe();
				}
				else //down
				{
					OnDownSwipe();
				}
			}
			else //must be horizontal1
			{
				//right
				if( swipeVector.x < 0.0f )
				{
					OnRightSwipe();
				}
				else	//left
				{
					OnLeftSwipe();
				}
			}
		}
	}
	

	//***************************************************************************************
	//***************************************************************************************
	void OnTapDown( Vector2 position )
	{
		// Indexes the shared list directly, calling listeners in the order they registered.
		for( int index = 0; index < m_Inputs.Count; ++ index )
		{
			m_Inputs[ index ].OnTapDown( position );
		}
	}

	//***************************************************************************************
	//***************************************************************************************
	void OnTapUp( Vector2 position )
	{
		for( int index = 0; index < m_Inputs.Count; ++ index )
		{
			m_Inputs[ index ].OnTapUp( position );
		}
	}

	//***************************************************************************************
	//***************************************************************************************
	public void OnCancelTap()
	{
		for( int index = 0; index < m_Inputs.Count; ++ index )
		{
			m_Inputs[ index ].OnCancelTap();
		}
	}

	//***************************************************************************************
	//***************************************************************************************
	void OnLeftSwipe()
	{
		for( int index = 0; index < m_Inputs.Count; ++ index )
		{
			m_Inputs[ index ].OnLeftSwipe();
		}
	}

	//***************************************************************************************
	//***************************************************************************************
	void OnRightSwipe()
	{
		for( int index = 0; index < m_Inputs.Count; ++ index )
		{
			m_Inputs[ index ].OnRightSwipe();
		}
	}

	//***************************************************************************************
	//***************************************************************************************
	void OnUpSwipe()
	{
		for( int index = 0; index < m_Inputs.Count; ++ index )
		{
			m_Inputs[ index ].OnUpSwipe();
		}
	}

	//***************************************************************************************
	//***************************************************************************************
	void OnDownSwipe()
	{
		for( int index = 0; index < m_Inputs.Count; ++ index )
		{
			m_Inputs[ index ].OnDownSwipe();
		}
	}

	
	//***************************************************************************************
	//***************************************************************************************
	public void AddInput( cDungeon_Input Input )
	{
		// Duplicates are not checked, so a component added twice receives each event twice; each
		// RemoveInput call removes one occurrence.
		m_Inputs.Add( Input );
	}

	//***************************************************************************************
	//***************************************************************************************
	public void RemoveInput( cDungeon_Input Input )
	{
		m_Inputs.Remove( Input );
	}
}
