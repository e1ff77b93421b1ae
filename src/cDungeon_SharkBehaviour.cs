/*
 * Runs a shark hazard that idles for a while, then triggers a jump animation and sound. A jumping
 * shark kills on collision. OnCollision snaps the player onto an attachment point and plays the
 * attack. An animation event then calls OnEvent, which returns the shark to idle and hides the
 * player.
 */
using UnityEngine;

public class cDungeon_SharkBehaviour : cAnimationEventCallback
{
    enum eState
    {
        STATE_IDLE,
        STATE_JUMPING,        
    }
    public GameObject m_PlayerAttachment;

    public float m_IdleTime;

    public float m_AnimationSpeed = 1f;    

    // Set by cDungeon_Set
    public float m_Delay;
    
    // Components
    Animator m_Animator;
    cIngameSound m_InGameSound;

    eState m_State;
    float m_fTimer;
    cDungeon_Player m_Player;

    void Awake()
    {
        m_Animator = GetComponentInChildren<Animator>();

        m_InGameSound = GetComponentInChildren<cIngameSound>();
    }

    void OnEnable()
    {
        m_fTimer = -m_Delay;
        m_State = eState.STATE_IDLE;
        
        m_Animator.speed = m_AnimationSpeed;
    }

    void Update()
    {
        // Only the idle state advances. The jumping state waits until OnEvent resets it.
        switch (m_State)
        {
            case eState.STATE_IDLE:
                m_fTimer += Time.deltaTime;
                if (m_fTimer >= m_IdleTime)
                {
                    m_State = eState.STATE_JUMPING;
                    m_Animator.SetTrigger("Shark_Jump");

                    if (m_InGameSound != null)
                    {
                        m_InGameSound.PlaySound();
                    }
                }
                break;
        }
    }
    
    public bool ShouldDieOnCollision()
    {
        return (m_State == eState.STATE_JUMPING);
    }

    public void OnCollision()
    {
        if (m_PlayerAttachment)
        {
            m_Player = cDungeon_PlayerController.GetInstance().GetPlayer();
            // worldPositionStays is true, but zeroing the local pose right after snaps the player
            // exactly onto the attachment.
            m_Player.transform.SetParent(m_PlayerAttachment.transform, true);
            m_Player.transform.localPosition = Vector3.zero;
            m_Player.transform.localEulerAngles = Vector3.zero;
            
            m_Animator.SetTrigger("Shark_Attack");            
        }
    }

    /// <summary>
    /// The data string is ignored. The timer is reset to 0 instead of minus m_Delay, so later jumps
    /// come every m_IdleTime.
    /// </summary>
    public override void OnEvent(string data)
    {
        m_State = eState.STATE_IDLE;
        m_fTimer = 0;

        if (m_Player != null)
        {
            m_Player.gameObject.SetActive(false);           // Doing this to give room for the camera to re-position            
        }
    }
}
