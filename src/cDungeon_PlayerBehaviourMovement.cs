/*
 * Moves the player on X and Z by the base amount scaled by the animated value, measured from a
 * stored current position. Start records where the move begins, hands the offset to the target to
 * the base and triggers a light haptic pulse. Stop adds the whole amount to the stored position,
 * so the next move begins from there. OnPositionReset, OnPlayerLand and Continue change the stored
 * position without running the animation.
 */
using UnityEngine;



public class cDungeon_PlayerBehaviourMovement : cDungeon_PlayerBehaviour 
{
	private Vector3 m_StartPosition;
	private Vector3 m_CurrentPosition;
	private float m_fMoveDistance;
	

	public cDungeon_PlayerBehaviourMovement( AnimationCurve Animation, Vector3 StartPosition ) : base( Animation, true )
	{
		m_StartPosition = StartPosition;
		m_CurrentPosition = StartPosition;

		// The base constructor has already run, so the distance is the curve's value at the full
		// animation time; GetMoveSpeed divides it by that time.
		m_fMoveDistance = Animation.Evaluate( m_fAnimationTime );
	}
	

	public override void Update()
		{
			if (Time.timeScale > 0f)
			{
				base.Update();
			}
		}
	
	public void Start( Vector3 MoveFrom, Vector3 MoveTo )
	{
		m_CurrentPosition = MoveFrom;
		
		Vector3 Dif = MoveTo - m_CurrentPosition;

        iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);

        base.Start( Dif );
	}
	
	public override void Restart()
	{
		base.Restart();
		m_CurrentPosition = m_StartPosition;
	}

	public void OnPositionReset( float fOffset )
	{
		// Only Z is shifted; X is left as it is.
		m_CurrentPosition.z += fOffset;
	}

    public void OnPlayerLand( cDungeon_Tile Tile )
    {
        // Tiles that do not ask for centring leave the position where the move put it.
        if ( Tile.ShouldLandOnCentre() )
        {
            m_CurrentPosition = Tile.GetWorldPosition();
        }
    }


    public override void Continue( cDungeon_Tile Tile )
    {
        base.Continue( Tile );

        m_CurrentPosition = Tile.GetWorldPosition();
    }
	
	public override void Stop()
	{
		base.Stop();
		m_CurrentPosition += m_Amount;
	}
	
	public override float GetPositionX()
	{
		if ( IsDone() ) return m_CurrentPosition.x;

		return m_CurrentPosition.x + m_Amount.x * m_fValue;
	}
	
	public override float GetPositionZ()
	{
		if ( IsDone() ) return m_CurrentPosition.z;
		
		return m_CurrentPosition.z + m_Amount.z * m_fValue;
	}
	
	public float GetMoveDistance()
	{
		return m_fMoveDistance;
	}
	
	public float GetMoveSpeed()
	{
		return m_fMoveDistance / m_fAnimationTime;
	}

    public Vector3 GetStartPosition()
    {
        return m_StartPosition;
    }
}
