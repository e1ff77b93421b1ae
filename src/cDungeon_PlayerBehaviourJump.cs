/*
 * Computes the player's height during a jump: the animated value is added to a straight blend from
 * the start height to the landing height, plus a falling offset that grows with the fifth power of
 * progress. Start needs the landing tile so the end height and offset are set before the base
 * timer begins. Stop carries the end height over as the next start height. Restart and Continue
 * return to the spawn height with no offset.
 */
using UnityEngine;

public class cDungeon_PlayerBehaviourJump : cDungeon_PlayerBehaviour 
{
	private Vector3 m_StartPosition;
	private float m_fStartHeight;
	private float m_fEndHeight;
	private float m_fFallingOffset;

	public cDungeon_PlayerBehaviourJump( AnimationCurve Animation, Vector3 StartPosition ) : base( Animation, true )
	{
		m_StartPosition = StartPosition;
        m_fStartHeight = StartPosition.y;
	}
	
	public override void Update()
		{
			if (Time.timeScale > 0f)
			{
				base.Update();
			}
		}
	public void Start( cDungeon_Tile Tile )
	{
		CalculateLandHeight( Tile );
		base.Start();
	}
	
	public override void Stop()
	{
		base.Stop();
		m_fStartHeight = m_fEndHeight;
	}
	
	public override void Restart()
	{
		base.Restart();
		m_fStartHeight = m_StartPosition.y;
		m_fFallingOffset = 0f;
	}

public override void Continue( cDungeon_Tile Tile )
	{
		base.Continue( Tile );
		
		m_fStartHeight = m_StartPosition.y;
		m_fFallingOffset = 0f;
	}


	public override float GetPositionY()
	{
		if ( !IsDone() )
		{
			float fPos = m_fTimer / m_fAnimationTime;
			// With fPos at 0.5 the falling offset adds only 1/32 of its size, so most of that drop
			// happens near the end.
			return m_fValue + ( m_fStartHeight + ( m_fEndHeight - m_fStartHeight ) * fPos ) + m_fFallingOffset * Mathf.Pow( fPos, 5.0f );
		}
		else
		{
			return m_fStartHeight + m_fFallingOffset;
		}
	}

    private void CalculateLandHeight(cDungeon_Tile Tile)
    {
        if (Tile != null)
        {
            m_fEndHeight = Tile.GetDimensions().y - 1f;
            m_fEndHeight += m_StartPosition.y;
            m_fFallingOffset = Tile.GetFallingOffset();
        }
        else
        {
            // With no tile, the landing height is one unit below the spawn height and no falling
            // offset is added.
            m_fEndHeight = -1f;
            m_fEndHeight += m_StartPosition.y;
            m_fFallingOffset = 0;
        }
    }
}
