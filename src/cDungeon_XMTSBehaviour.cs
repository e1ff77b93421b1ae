/*
 * Drives one dig spot through three looks: inactive shows the ground, active hides the ground and
 * shows the mound and dug objects, and dug hides the mound, keeps the dug objects, stops the
 * player's dig and plays the dig sound. Awake fills and hides the mound list, then starts
 * inactive. Each frame, an active spot that has scrolled off the bottom of the camera is marked
 * missed, and the analytics log records that once.
 */
using UnityEngine;
using System.Collections.Generic;

public class cDungeon_XMTSBehaviour : MonoBehaviour 
{
	/// <summary>
	/// Any value outside these three leaves the objects as they were, since SetState has no default
	/// case.
	/// </summary>
	public enum eState
	{
		STATE_INACTIVE,
		STATE_ACTIVE,
		STATE_DUG,
	}
	
	private eState m_State;
	  
	public GameObject m_Ground;
	public List<GameObject> m_XmtsObjects = new List<GameObject>();
	public List<GameObject> m_DugObjects = new List<GameObject>();
	public GameObject m_Effect;
	/// <summary>
	/// Set once by SetMissed; nothing here clears it, so a spot is reported as missed at most once.
	/// </summary>
	private bool m_bMissed;
	
	void Awake()
	{
		// The child named "XMTS_Mound" is used only when no mound objects were assigned
		// beforehand.
		if(m_XmtsObjects.Count == 0)
		{
			Transform XMTS = transform.Find("XMTS_Mound");
			if(XMTS != null)
				m_XmtsObjects.Add(XMTS.gameObject);
		}
		
		for(int i = 0; i < m_XmtsObjects . Count; ++ i)
		{
			m_XmtsObjects[i].SetActive(false);
		}
		
		SetState(eState.STATE_INACTIVE);
	}
	
	// Update is called once per frame
	void Update () 
	{
	    // Checked only while the spot is active and not yet missed.
	    if(IsActiveAndNotMissed() == true && cDungeon_Camera.GetInstance().IsOffBottomOfScreen(transform.position) == true)
		{
			SetMissed();
		}
	}

	public bool IsActive()
	{
		return m_State == eState.STATE_ACTIVE;
	}
	
	public bool IsActiveAndNotMissed()
	{
		return m_State == eState.STATE_ACTIVE && m_bMissed == false;
	}
	
	public void SetState(eState State)
	{
		// The state is stored before the objects are switched, so IsActive already reflects the
		// new state during the calls below.
		m_State = State;
		
		switch(State)
		{
			case eState.STATE_INACTIVE:
				{
					if(m_Ground != null)
						m_Ground.SetActive(true); 

					for(int i = 0; i < m_XmtsObjects . Count; ++ i)
					{
						m_XmtsObjects[i].SetActive(false);
					}
					for(int i = 0; i < m_DugObjects . Count; ++ i)
					{
						m_DugObjects[i].SetActive(false);
					}
					if(m_Effect != null)
						m_Effect.SetActive(false);
				}
				break;
				
			case eState.STATE_ACTIVE:
				{
					if(m_Ground != null)
						m_Ground.SetActive(false);

					for(int i = 0; i < m_XmtsObjects . Count; ++ i)
					{
						m_XmtsObjects[i].SetActive(true);
					}
					for(int i = 0; i < m_DugObjects . Count; ++ i)
					{
						m_DugObjects[i].SetActive(true);
					}
					if(m_Effect != null)
						m_Effect.SetActive(false);
				}
				break;
				
			case eState.STATE_DUG:
				{
					if(m_Ground != null)
						m_Ground.SetActive(false);

					for(int i = 0; i < m_XmtsObjects . Count; ++ i)
					{
						m_XmtsObjects[i].SetActive(false);
					}
					for(int i = 0; i < m_DugObjects . Count; ++ i)
					{
						m_DugObjects[i].SetActive(true);
					}
					if(m_Effect != null)
						m_Effect.SetActive(false);
					
					// Entering the dug state ends the player's dig and plays the sound each time
					// SetState is called with it.
					cDungeon_PlayerController.GetInstance().Dig(false);
					cAudioManager.GetInstance().TryPlaySound(cAudioManager.eSound.DIG);
				}
				break;
		}
	}
	
	public void SetMissed()
	{
		// The guard keeps a second call from logging the miss again.
		if(m_bMissed == false)
		{
			m_bMissed = true;
			cAnalyticsManager.GetInstance().LogXMTS(cAnalyticsManager.eXMTSActivation.MISSED);
		}
	}
}
