/*
 * Serializable voice-over entry: type, starting sound and variant count.
 */
using UnityEngine;

[System.Serializable]
public class cVOData
{
	public cVOManager.eType m_Type;
	public cAudioManager.eSound m_StartSound;
	public int m_Variants = 1;

}
