/*
 * Treasure-cave input handler that turns a tap into a chest choice. It raycasts from the camera
 * and maps the layer that was hit to a chest index for the treasure cave manager. Swipes and tap
 * releases are ignored.
 */
using UnityEngine;

public class cTreasureCave_Input : MonoBehaviour, IReceiveInput
{
	public Camera m_Camera;

	/// <summary>
	/// Fixed at 25 in code rather than exposed to the Inspector.
	/// </summary>
	float m_MinSwipeDistance = 25f;
	
	void Awake()
	{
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
		Ray ray = m_Camera.ScreenPointToRay( position );	
		
		RaycastHit hit;
		// The return value is ignored; when nothing is hit, hit.collider stays null and the next
		// check skips the tap.
		Physics.Raycast(ray, out hit);
		
		if( hit.collider != null )
		{
			// Layers 27, 28 and 29 map to chests 0, 1 and 2; a hit on any other layer also reports
			// chest 0.
			int index = 0;
			if( hit.transform.gameObject.layer == 27 )
			{
				index = 0;
			}
			else if( hit.transform.gameObject.layer == 28 )
			{
				index = 1;
			}
			else if( hit.transform.gameObject.layer == 29 )
			{
				index = 2;
			}
			
			cTreasureCaveManager.GetInstance().TappedAChest( index );
		}
	}

	public void ProcessTapUp( Vector2 start, Vector2 end )
	{
	}

	public void ProcessSwipe( Vector2 start, Vector2 end )
	{
	}
}
