/*
 * A gate implementing IDungeon_Opener. OnEnable resets it to closed: doors shown, broken-gate
 * object hidden and cable "_Switch" set to 0. Open sets the flag, fires the animator's "Open"
 * trigger, plays its sound when audio is enabled and not paused, and sets "_Switch" to 1. Break
 * swaps the doors for the broken gate when one is assigned, and otherwise falls back to Open.
 */
using UnityEngine;
using System.Collections.Generic;

public class cDungeon_GateBehaviour : MonoBehaviour, IDungeon_Opener 
{
	public List<GameObject>		m_Doors = new List<GameObject>();
	public GameObject			m_BrokenGate;
	public AudioSource			m_OpenSound;
	public AudioSource			m_SmashSound;
	private Animator			m_Animator;
	private MeshRenderer		m_Cable;
	private MaterialPropertyBlock m_CablePropertyBlock;

	private bool				m_bOpen;

	void Awake()
    {
		m_Animator = GetComponentInChildren<Animator>();
    }

	void OnEnable()
	{
		//Reset the gate
		m_bOpen = false;
		for (int door = 0; door < m_Doors.Count; ++door)
		{
			m_Doors[door].SetActive(true);
		}
		if (m_BrokenGate != null)
		{
			m_BrokenGate.SetActive(false);
		}

		// The cable block exists only after SetCable receives a non-null renderer, so until then
		// the cable steps are skipped.
		if(m_CablePropertyBlock != null)
		{
			m_CablePropertyBlock.SetFloat("_Switch",0.0f);
			m_Cable.SetPropertyBlock(m_CablePropertyBlock);
		}
    }

	public bool IsOpen()
    {
        return(m_bOpen);
    }

    public void Open()
    {
		m_bOpen = true;
        m_Animator.SetTrigger("Open");

        if (m_OpenSound && cAudioManager.GetInstance().IsAudioEnabled() && !cAudioManager.GetInstance().IsSoundPaused())
        {
				m_OpenSound.Play();
		}

		if(m_CablePropertyBlock != null)
		{
			m_CablePropertyBlock.SetFloat("_Switch",1.0f);
			m_Cable.SetPropertyBlock(m_CablePropertyBlock);
		}
    }

    public void Break()
    {
		// Without a broken-gate object, breaking just opens the gate normally.
		if (m_BrokenGate != null)
		{
			for (int door = 0; door < m_Doors.Count; ++door)
			{
				m_Doors[door].SetActive(false);
			}
			m_BrokenGate.SetActive(true);
			m_bOpen = true;

			if (m_SmashSound && cAudioManager.GetInstance().IsAudioEnabled() && !cAudioManager.GetInstance().IsSoundPaused())
			{
				m_SmashSound.Play();
			}
		}
		else
		{
			Open();
		}
    }

	public void SetCable(MeshRenderer gateCable)
	{
		m_Cable = gateCable;
	
		if(m_Cable != null)
		{
			m_CablePropertyBlock = new MaterialPropertyBlock();
		}
	}
}
