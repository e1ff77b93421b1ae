/*
 * Cycles a spike trap between down and up on timers, with a per-set start delay. It raises the
 * spikes through the animator and asks the parent set to play the spike sound. ShouldDie reports
 * lethality only while the spikes are logically up and the animator is actually in its "Spike_Up"
 * state.
 */
using UnityEngine;

public class cDungeon_SpikesBehaviour : MonoBehaviour 
{
    enum eState
    {
        STATE_DOWN,
        STATE_UP,
    }

    // Set by Level Editor
    public float m_DownTime = 1.0f;
    public float m_UpTime = 1.1f;

    // Set by cDungeon_Set
	public float m_Delay;
    
    eState m_State;
    float m_fTimer;

    // Components
    Animator m_Animator;
    cDungeon_Set m_Set;

    void Awake()
    {
        m_Animator = GetComponentInChildren<Animator>();
        m_Set = GetComponentInParent<cDungeon_Set>();
    }

    void OnEnable()
    {
        m_State = eState.STATE_DOWN;
        // A negative start delays the first rise by m_Delay seconds on top of m_DownTime.
        m_fTimer = -m_Delay;
    }


    void Update()
    {
        // Time scale applies to everything except pause dialog
        if (Time.timeScale <= 0)
        {
            return;
        }
        
        switch (m_State)
        {
            case eState.STATE_DOWN:
                m_fTimer += Time.deltaTime;
                    if (m_fTimer >= m_DownTime)
                {
                    m_Animator.SetTrigger("Spike_Up");
                    m_State = eState.STATE_UP;
                    // Subtracting instead of zeroing carries the overshoot into the next phase.
                    // For example, a timer of 1.03 against a m_DownTime of 1.0 starts the up phase
                    // at 0.03.
                    m_fTimer -= m_DownTime;

                    m_Set.PlaySpikeSound();
                }
                break;

            case eState.STATE_UP:
                m_fTimer += Time.deltaTime;
                if (m_fTimer >= m_UpTime)
                {
                    m_Animator.SetTrigger("Idle");
                    m_State = eState.STATE_DOWN;
                    m_fTimer -= m_UpTime;                    
                }
                break;
        }
    }

    public bool ShouldDie()
    {
        if (m_State == eState.STATE_UP)
        {
            // This checks layer 0 only. While the animator is still transitioning into "Spike_Up",
            // the spikes are not yet lethal.
            if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Spike_Up"))
            {
                return true;
            }
        }

        return false;
    }
}
