/*
 * Plays a random voice line for a game event, choosing among consecutive sound variants per event
 * type. A new request is dropped, not queued, while the last line is still playing.
 */
using System.Collections.Generic;
using UnityEngine;

public class cVOManager : MonoBehaviour
{
	public enum eType
	{
		TITLE_SCREEN,
		GIFT_CLAIMED,
		CHARACTER_UNLOCKED,
		PIRATE_LORD_LAUGH,
		DUPLICATE_CHARACTER,
		GACHA_FAIL,
		GAME_START,
		TREASURE_DIG,
		GAME_OVER,
		STAGE_COMPLETE,
		SAILING_COMPLETE,
		START_SAILING,
		OPEN_TREASURE_CHEST,
		OCCASIONAL_DEATH,
		OCCASIONAL_HAZARD,
	}

	public List<cVOData>	m_VODatas = new List<cVOData>();

	cAudioManager.eSound	m_LastSound = cAudioManager.eSound.NOT_SET;


	//-------------------------------------------------------------------------
	private void Awake()
	{
		cMasterManager.GetInstance().m_VOManager = this;
	}

	//-------------------------------------------------------------------------
	public void PlayVO( eType type, float? delay = null )
	{
		// Only the last started line blocks a new one; the first request compares against NOT_SET.
		if( !cAudioManager.GetInstance().IsSoundPlaying( m_LastSound ) )
		{
			cAudioManager.eSound newSound = GetSound (type);
			m_LastSound = newSound;
			cAudioManager.GetInstance().TryPlaySound( newSound, delay, true, true, 1f );
		}
	}

	//-------------------------------------------------------------------------
	private cAudioManager.eSound GetSound( eType type )
	{
		for( int i = 0; i < m_VODatas.Count; ++i )
		{
			if( m_VODatas[i].m_Type == type )
			{
				// Range on ints excludes its maximum, so the offset runs 0 to m_Variants minus 1.
				// Example: start value 40 with 3 variants picks 40, 41 or 42, so variants must be
				// consecutive in eSound.
				int rand = UnityEngine.Random.Range( 0, m_VODatas[i].m_Variants );
				return ( cAudioManager.eSound )( (int)m_VODatas[i].m_StartSound + rand );
			}
		}

		// A type with no entry yields NOT_SET, and the first matching entry wins.
		return cAudioManager.eSound.NOT_SET;
	}
}
