/*
 * One section of sea with a type and a length. Deactivating it only clears the flag and parks it
 * at local x 200, leaving the GameObject itself enabled.
 */
using UnityEngine;

public class cSailing_SeaChunk : MonoBehaviour
{
	public cSailing_SeaManager.eChunkType m_Type;
	
	bool m_Active = false;
	
	public float m_ChunkSize = 10f;

	void Awake()
	{
	}

	public bool IsChunkActive()
	{
		return m_Active;
	}

	public void SetChunkActive( bool active )
	{
		m_Active = active;
	
		if( !m_Active )
		{
			// Only deactivation moves the chunk; activating it leaves placement to the caller.
			transform.localPosition = new Vector3( 200, 0, 0 );
		}
	}

	public float GetChunkSize()
	{
		return m_ChunkSize;
	}
}
