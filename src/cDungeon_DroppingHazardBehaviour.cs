/*
 * Drops a hazard from a set height each time it is enabled, with its height following a falling
 * curve scaled by that height. It can track the player's x (limited to ±2.5) and z. OnCollision
 * reports whether a hit object is this hazard or one of its descendants.
 */
using UnityEngine;

public class cDungeon_DroppingHazardBehaviour : MonoBehaviour {

	public float m_DropHeight = 30.0f;

	public bool m_AttachToPlayer;
	public AnimationCurve m_Falling;

	private cDungeon_PlayerController m_Player;
	private float m_fTimer;
	private float m_fFallingTime;


		// Use this for initialization
	void Awake() 
	{
		m_Player = cDungeon_PlayerController.GetInstance();
		// The fall duration is the time of the curve's last key, and the timer stops there.
		m_fFallingTime = m_Falling.keys[m_Falling.length-1].time;
	}
	
	void OnEnable () 
	{
		m_fTimer = 0;
		if( m_AttachToPlayer )
		{
			transform.localPosition = new Vector3( m_Player.transform.position.x, m_DropHeight, m_Player.transform.position.z );
		}
		else
		{
			transform.localPosition = new Vector3( 0, m_DropHeight, 0 );		
		}
	}


	void LateUpdate ()
	{	
		m_fTimer = Mathf.Clamp( m_fTimer + Time.deltaTime, 0, m_fFallingTime );

		if( m_AttachToPlayer ) 
		{
			float finalXValue = 0.0f;
			finalXValue = Mathf.Max(Mathf.Min(m_Player.transform.position.x, 2.5f), -2.5f);

			transform.localPosition = new Vector3(finalXValue, m_DropHeight * m_Falling.Evaluate(m_fTimer), m_Player.transform.position.z);
		}
		else 
		{
			transform.localPosition = new Vector3(0, m_DropHeight * m_Falling.Evaluate(m_fTimer), 0);
		}
	}


	public bool OnCollision( GameObject CollisionObject )
	{
		if (IsObjectChild (CollisionObject.transform)) 
		{
			return true;
		}
		return false;
	}


	public bool IsObjectChild( Transform childTransform )
	{
		// This walks up through the parents until it reaches this transform or runs out, and
		// reaching null means the object lies outside this hazard.
		while( childTransform != null && childTransform != transform ) 
		{
			childTransform = childTransform.parent;
		}
		return childTransform != null;
	}
}
