using UnityEngine;

/// <summary>
/// A curve-driven timer that runs forward while active and back toward zero once stopped, unless it
/// is set to finish at the end.
/// </summary>
public class cDungeon_PlayerBehaviour
{
    //===========================================================
    // Constructors/Destructors
    //===========================================================
    public cDungeon_PlayerBehaviour( AnimationCurve Animation, bool bStopAtEnd = true )
    {
        m_Animation = Animation;
        m_bStopAtEnd = bStopAtEnd;
        // The duration is the time of the last key, so the curve needs at least one key. For
        // example, keys at 0 and 2.0 give 2 seconds.
        m_fAnimationTime = m_Animation.keys[m_Animation.length-1].time;
    }
    
    //===========================================================
    // Public Functions
    //===========================================================
    public virtual void Update()
    {
        if ( !m_bDone )
        {
            bool bStop = false;
            
            if ( m_bActive )
            {
                // With 2.0 seconds and 0.016 per frame, the timer is clamped to 2.0 on about frame
                // 125 instead of passing it.
                m_fTimer = Mathf.Clamp( m_fTimer + Time.deltaTime, 0,
                                        m_fAnimationTime );
                
                // Check for the end of our animation
                if ( m_fTimer == m_fAnimationTime && m_bStopAtEnd )
                {
                    bStop = true;
                }
            }
            else
            {
                // With m_bStopAtEnd false, Stop leads here and the value plays back to the start
                // before the timer is done.
                m_fTimer = Mathf.Clamp( m_fTimer - Time.deltaTime, 0,
                                        m_fAnimationTime );
                
                // Check to see when we've reached the start
                if ( m_fTimer == 0.0f )
                {
                    m_bDone = true;
                }
            }
            
            // The value is evaluated before Stop so the final frame still yields the curve's end
            // value.
            m_fValue = m_Animation.Evaluate( m_fTimer );
            
            if ( bStop )
            {
                Stop();
            }
        }
    }
    
    public virtual void Start()
    {
        m_Amount = Vector3.zero;
        m_bActive = true;
        m_bDone = false;
        m_fTimer = 0.0f;
    }
    
    public virtual void Start( Vector3 Amount )
    {
        m_Amount = Amount;
        m_bActive = true;
        m_bDone = false;
        m_fTimer = 0.0f;
    }
    
    public virtual void Stop()
    {
        m_bActive = false;
        
        // Without stop-at-end, m_bDone stays false so Update keeps rewinding the timer.
        if ( m_bStopAtEnd )
        {
            m_bDone = true;
        }
    }

    // Restarts the effect over
    public virtual void Restart()
    {
        // Marks the timer done and inactive, so Update does nothing until Start is called.
        m_Amount = Vector3.zero;
        m_fTimer = 0.0f;
        m_fValue = 0.0f;
        m_bActive = false;
        m_bDone = true;
    }
    
    // Throws out all of the current information from this effect,
    // good for being used by other tiles.
    // Like, restart, but it only resets values that are relevant
    // to the currenct running cycle instead of just resetting itself.
    // DirPanelBehaviour is the only one of these that really needs this.
    public virtual void Continue( cDungeon_Tile Tile )
    {
        m_Amount = Vector3.zero;
        m_fTimer = 0.0f;
        m_fValue = 0.0f;
        m_bActive = false;
        m_bDone = true;
    }
    
    /// <summary>
    /// Pausing reuses m_bDone, so unpausing also clears a real finished state, and pausing finishes
    /// the timer as IsDone sees it.
    /// </summary>
    public virtual void Pause( bool bPause )
    {
        m_bDone = bPause;
    }
    
    /// <summary>
    /// The position, scale and rotation getters return identity values by default.
    /// </summary>
    public virtual float GetPositionX()
    {
        return 0.0f;
    }
    
    public virtual float GetPositionY()
    {
        return 0.0f;
    }
    
    public virtual float GetPositionZ()
    {
        return 0.0f;
    }
    
    public virtual float GetScaleX()
    {
        return 1.0f;
    }
    
    public virtual float GetScaleY()
    {
        return 1.0f;
    }
    
    public virtual float GetScaleZ()
    {
        return 1.0f;
    }
    
    public virtual float GetRotationX()
    {
        return 0.0f;
    }
    
    public virtual float GetRotationY()
    {
        return 0.0f;
    }
    
    public virtual float GetRotationZ()
    {
        return 0.0f;
    }
    
    public void SetAmount( Vector3 Amount )
    {
        m_Amount = Amount;
    }
    
    public bool IsDone()
    {
        return m_bDone;
    }
    
    public float GetAnimationTime()
    {
        return m_fAnimationTime;
    }
    
    //===========================================================
    // Protected Variables
    //===========================================================
    // The curve you want to use when animating this
    protected AnimationCurve    m_Animation;
    protected float             m_fAnimationTime;
    
    // Animation variables
    protected float             m_fTimer = 0.0f;
    
    // Value returned by Evaluate
    protected float             m_fValue = 0.0f;
    
    // Amount we should animate by
    protected Vector3           m_Amount = Vector3.zero;
    
    protected bool              m_bActive = false;
    /// <summary>
    /// Starts done, so Update does nothing before Start.
    /// </summary>
    protected bool              m_bDone = true;
    protected bool              m_bStopAtEnd = false;
}
