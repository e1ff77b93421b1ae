/*
 * When the player lands, this launches the linked boulder, fires the child animator's Trigger
 * parameter if there is an animator, and plays this object's sound if there is one. The animation
 * and sound play even when the boulder ignores the launch.
 */
using UnityEngine;

public class cDungeon_BoulderTriggerBehaviour : MonoBehaviour {

	public GameObject m_Boulder;

	private Animator m_Animator;
	private cIngameSound m_InGameSound;
	private cDungeon_BoulderBehaviour m_BoulderBehaviour;


	void Awake()
	{
		m_Animator = GetComponentInChildren<Animator>();
		m_InGameSound = GetComponent<cIngameSound>();
		m_BoulderBehaviour = m_Boulder.GetComponent<cDungeon_BoulderBehaviour>();
	}


	public void OnPlayerLand()
	{
		m_BoulderBehaviour.Launch();
		if (m_Animator) 
		{
			m_Animator.SetTrigger("Trigger");
		}
		if (m_InGameSound) 
		{
			m_InGameSound.PlaySound();
		}
	}
}
