/*
 * Spins a pillar about its local z axis at m_RotationPerSecond degrees per second, restoring the
 * rotation captured in Awake each time it is enabled.
 */
using UnityEngine;

public class cDungeon_PillarBehaviour : MonoBehaviour 
{
	public GameObject m_Pillar;
	public float m_RotationPerSecond;
	
	Vector3 m_StartRotation;
	
	void Awake()
	{
		m_StartRotation = m_Pillar.transform.localEulerAngles;
	}
	
	void OnEnable()
	{
		m_Pillar.transform.localEulerAngles = m_StartRotation;
	}
	
	void Update()
	{
		Vector3 NewRotation = m_Pillar.transform.localEulerAngles;
		
		NewRotation.z += Time.deltaTime * m_RotationPerSecond;
		
		m_Pillar.transform.localEulerAngles = NewRotation;
	}
}
