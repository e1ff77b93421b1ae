/*
 * Base component for dungeon input listeners: it registers with the dungeon input manager on
 * Awake, unregisters on destroy, and lets subclasses override the empty tap and swipe handlers
 * they need.
 */
using UnityEngine;

public class cDungeon_Input : MonoBehaviour {

	
	public virtual void Awake()
	{
		// Assumes the manager instance already exists when this Awake runs.
		cDungeon_InputManager.GetInstance().AddInput(this);
	}


	public virtual void OnDestroy()
	{
		cDungeon_InputManager instance = cDungeon_InputManager.GetInstance();

		if( instance != null )
		{
			instance.RemoveInput(this);
		}
	}
	
	//Finger down
	public virtual void OnTapDown(Vector2 position)
	{

	}

	//finger up
	public virtual void OnTapUp(Vector2 position)
	{

	}

	//cancel touching
	public virtual void OnCancelTap()
	{

	}

	//Got a swipe
	public virtual void OnLeftSwipe()
	{
		
	}
	
	public virtual void OnRightSwipe()
	{
		
	}
	
	public virtual void OnUpSwipe()
	{
		
	}
	
	public virtual void OnDownSwipe()
	{
		
	}
	
}
