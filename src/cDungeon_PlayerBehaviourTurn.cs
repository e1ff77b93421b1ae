/*
 * Turns the player about Y between directions, each worth its enum value times 90 degrees. Start
 * works out the signed turn from the committed direction to the new one, taking the short way
 * round. Update then blends from the rotation at that moment toward the target by the animated
 * value. Stop wraps the angles and commits the pending direction. Restart faces backwards and
 * Continue faces forwards, with no turn running.
 */
using UnityEngine;


public class cDungeon_PlayerBehaviourTurn : cDungeon_PlayerBehaviour 
{
	private eDirection	m_Direction			= eDirection.DIRECTION_BACKWARDS;
	private eDirection m_NextDirection;
	private float		m_fStartRotation;
	private float m_fEndRotation;
	private float m_fRotation;
	
	public cDungeon_PlayerBehaviourTurn( AnimationCurve Animation ) : base( Animation, true )
	{
		m_NextDirection = m_Direction;
		m_fRotation = GetRotationForDirection( m_Direction );

		m_fStartRotation = m_fRotation;
		m_fEndRotation = m_fRotation;
	}
	

	public override void Update()
		{
			if (Time.timeScale > 0f)
			{
				base.Update();

				m_fRotation = GetCurrentRotation();
			}
		}
	
	public void Start( eDirection Direction )
	{
		// Asking again for the pending direction does nothing, so a turn already heading there is
		// not restarted.
		if ( m_NextDirection != Direction )
		{
			float fOffset = 0f;
			if ( !IsDone() )
			{
				// Mid-turn, the part already made is taken back, so the new end is the old turn's
				// start plus the turn from the committed direction.
				fOffset = m_fStartRotation - m_fRotation;
			}

			float fRotation = GetNextRotationForDirection( Direction ) + fOffset;
			
			m_fEndRotation = m_fRotation + fRotation;
			m_fStartRotation = m_fRotation;
			
			Start();

			// The new direction only becomes m_Direction in Stop.
			m_NextDirection = Direction;
		}
	}
	
	public override void Stop()
	{
		base.Stop();

        // This keeps the accumulated rotation within one turn. Update sets the rotation from the
        // start and end once this returns, so those are wrapped too. C# % keeps the sign, so
        // negative angles stay negative.
        m_fRotation %= 360;
        m_fStartRotation %= 360;
        m_fEndRotation %= 360;
		m_Direction = m_NextDirection;
	}
	
	public override void Restart()
	{
		base.Restart();

		m_Direction = eDirection.DIRECTION_BACKWARDS;
		m_NextDirection = eDirection.DIRECTION_BACKWARDS;

		m_fRotation = GetRotationForDirection( m_Direction );

		m_fStartRotation = m_fRotation;
		m_fEndRotation = m_fRotation;
	}

    public override void Continue(cDungeon_Tile Tile)
    {
        base.Continue(Tile);

		m_Direction = eDirection.DIRECTION_FORWARDS;
		m_NextDirection = eDirection.DIRECTION_FORWARDS;

		m_fRotation = GetRotationForDirection( m_Direction );


		m_fStartRotation = m_fRotation;
		m_fEndRotation = m_fRotation;
    }

	public override float GetRotationY()
	{
		return m_fRotation;
	}
	
	public static float GetRotationForDirection( eDirection Direction )
	{
		return (float)Direction * 90;
	}

	public float GetNextRotationForDirection( eDirection Direction )
	{
		// Only change if required
		if ( Direction != m_Direction )
		{
			int i = (int)Direction;
			int j = (int)m_Direction;

			int k = i - j;
			
			// A difference of 3 or -3 becomes -1 or 1, so going from 3 to 0 turns +90 rather than
			// -270.
			if ( Mathf.Abs( k ) == 3 ) k /= -3;

			return k * 90;
		}
		
		return 0f;
	}
	
	private float GetCurrentRotation()
	{
		return m_fStartRotation + ( m_fEndRotation - m_fStartRotation ) * m_fValue;
	}
}
