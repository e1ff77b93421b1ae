/*
 * Relays play requests to the game's audio. One request plays the sibling cIngameSound only while
 * audio is enabled and not paused. The other looks up a sound by name and plays it only if the
 * result is a valid effect.
 */
using UnityEngine;

public class cAudioSourceEvent : MonoBehaviour
{
	private cIngameSound m_InGameSound;

    //==============================================================================
    private void Awake()
    {
	    // Cached once here, so Play() relies on a cIngameSound being on the same GameObject at
	    // Awake.
	    m_InGameSound = GetComponent<cIngameSound>();
    }

    //==============================================================================
    public void Play()
    {
		if(cAudioManager.GetInstance().IsAudioEnabled() && 
		   !cAudioManager.GetInstance().IsSoundPaused())
		{
        m_InGameSound.PlaySound();
		}
    }

	//==============================================================================
	public void Play( string soundName )
	{
		cAudioManager.eSound sound = cAudioManager.GetInstance().GetSound( soundName );
		// Both bounds are exclusive, so INVALID, NUM_SFX_SOUNDS and anything outside that range
		// are ignored.
		if ( ( sound > cAudioManager.eSound.INVALID ) && ( sound < cAudioManager.eSound.NUM_SFX_SOUNDS ) )
		{
			cAudioManager.GetInstance().TryPlaySound( sound, null, true, true );
		}
	}
}
