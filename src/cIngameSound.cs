/*
 * Plays a GameObject's AudioSources under the audio manager's global state. Awake registers with
 * the manager and links each source to a sound modifier, and the calls from outside start, stop or
 * pause the sources. Auto-play sources start whenever audio is enabled and unpaused.
 */
using System.Collections.Generic;
using UnityEngine;

public class cIngameSound : MonoBehaviour
{
	public bool m_bAutoPlay;
	public cAudioManager.eIngameSound m_Sound;
	public cAudioManager.eIngameSound[] m_AdditionalSounds;
	private AudioSource[] m_AudioSources;
	private cAudioManager m_AudioManager;
	private bool m_bPaused;
	private List<cAudioManager.cIngameSoundModifier> m_Modifiers = new List<cAudioManager.cIngameSoundModifier>();

	private void Awake()
	{
		m_AudioManager = cAudioManager.GetInstance();
		m_AudioManager.RegisterInGameSound(this);
		m_AudioSources = gameObject.GetComponents<AudioSource>();
		for (int i = 0; i < m_AudioSources.Length; i++)
		{
			// Source 0 uses m_Sound and source i uses m_AdditionalSounds[i - 1], so that array
			// needs one entry per extra source; sources without a modifier are left unlinked.
			cAudioManager.cIngameSoundModifier modifier = ((i != 0) ? m_AudioManager.GetIngameSoundModifier(m_AdditionalSounds[i - 1]) : m_AudioManager.GetIngameSoundModifier(m_Sound));
			if (modifier != null)
			{
				modifier.AddAudioSource(m_AudioSources[i]);
				m_Modifiers.Add(modifier);
			}
		}
		ToggleSound();
	}

	private void OnEnable()
	{
		ToggleSound();
		UpdateSounds();
	}

	private void ToggleSound()
	{
		for (int i = 0; i < m_AudioSources.Length; i++)
		{
			if (m_AudioSources[i].isActiveAndEnabled)
			{
				// Active sources follow the global state: audio on and unpaused starts idle
				// auto-play sources, otherwise they stop.
				if (m_AudioManager.IsAudioEnabled() && !m_AudioManager.IsSoundPaused())
				{
					if (!m_AudioSources[i].isPlaying && m_bAutoPlay)
					{
						m_AudioSources[i].Play();
					}
				}
				else
				{
					m_AudioSources[i].Stop();
				}
			}
		}
	}

	public bool PlaySound()
	{
		return PlaySound(false);
	}

	public bool PlaySound(bool bForce)
	{
		if (!m_bPaused)
		{
			for (int i = 0; i < m_AudioSources.Length; i++)
			{
				// Plays only the first eligible source and reports it; bForce restarts one already
				// playing, and a paused component plays nothing.
				if (m_AudioSources[i].isActiveAndEnabled && m_AudioManager.IsAudioEnabled() && (!m_AudioSources[i].isPlaying || bForce))
				{
					m_AudioSources[i].Play();
					return true;
				}
			}
		}
		return false;
	}

	public void Stop()
	{
		for (int i = 0; i < m_AudioSources.Length; i++)
		{
			if (m_AudioSources[i].isActiveAndEnabled)
			{
				m_AudioSources[i].Stop();
			}
		}
	}

	public void SetSoundPaused(bool bPaused)
	{
		// The flag also blocks PlaySound until unpaused.
		m_bPaused = bPaused;
		for (int i = 0; i < m_AudioSources.Length; i++)
		{
			// A destroyed AudioSource tests false and is skipped.
			if (m_AudioSources[i])
			{
				if (bPaused)
				{
					m_AudioSources[i].Pause();
				}
				else
				{
					m_AudioSources[i].UnPause();
				}
			}
		}
	}

	public void SetSoundEnabled(bool bEnabled)
	{
		for (int i = 0; i < m_AudioSources.Length; i++)
		{
			// Enabling restarts every active auto-play source; disabling stops all sources, active
			// or not.
			if (bEnabled)
			{
				if (m_AudioSources[i].isActiveAndEnabled && m_bAutoPlay)
				{
					m_AudioSources[i].Play();
				}
			}
			else
			{
				m_AudioSources[i].Stop();
			}
		}
	}

	private void UpdateSounds()
	{
		for (int i = 0; i < m_Modifiers.Count; i++)
		{
			m_Modifiers[i].Update();
		}
	}
}
