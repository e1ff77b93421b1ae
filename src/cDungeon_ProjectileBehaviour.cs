/*
 * Fires rounds of pooled projectiles that follow a character pattern, with a pause between rounds.
 * Update alternates between waiting for a round and firing one shot per m_TimeBetweenShots. Fire
 * consumes one pattern character per call and reports when the round is done. The timer stops
 * while paused or while a transition page is shown.
 */
using UnityEngine;

public class cDungeon_ProjectileBehaviour : MonoBehaviour 
{
	public GameObject m_SpawnPoint;
	public eObjectTypes m_ObjectType;
	public float m_ProjectileSpeed;
	
	public string m_FiringPattern;
	
	public float m_TimeBetweenShots;
	public float m_TimeBetweenRounds;
	public float m_InitialDelay;
	
	float m_fTimer;
	
	int m_CurrentShot;
	
	bool m_bInRound;
	
	Animator m_Animator;
	
	void Awake()
	{
		m_Animator = GetComponentInChildren<Animator>();
	}
	
	void OnEnable()
	{
		m_bInRound = false;
		m_CurrentShot = 0;
		
		// Pre-filling the timer makes the first round start m_InitialDelay seconds after enabling.
		m_fTimer = m_TimeBetweenRounds - m_InitialDelay;
	}
	
	void Update()
	{
        if( Time.timeScale > 0.0f && !cMasterManager.GetInstance().m_UIManager.IsPageActive(cPage.ePage.TRANSITION_SCREEN))
        {
            m_fTimer += Time.deltaTime;

            if( m_bInRound )
            {
                if( m_fTimer >= m_TimeBetweenShots )
                {
                    m_fTimer = 0.0f;

                    if( Fire() )
                    {
                        m_bInRound = false;
                    }
                }
            }
            else
            {
                if( m_fTimer >= m_TimeBetweenRounds )
                {
                    m_CurrentShot = 0;

                    // Setting the timer to the full interval makes the first shot fire on the next
                    // counted frame.
                    m_fTimer = m_TimeBetweenShots;
                    m_bInRound = true;
                }
            }
        }
	}
	
	bool Fire()
	{
		// A space is a gap: nothing spawns, but the slot still counts. For example, "X X" fires,
		// skips, then fires.
		if( m_FiringPattern[ m_CurrentShot ] != ' ' )
		{
			GameObject NewProjectile = GetProjectile();
	
			if( NewProjectile != null )
			{
				NewProjectile.transform.SetParent( this.transform, true );
			
				cDungeon_Projectile ProjectileBehaviour = NewProjectile.GetComponent<cDungeon_Projectile>();
			
				// Projectiles head toward x = 0: rightward from the left side, leftward otherwise.
				Vector3 direction = new Vector3( ( transform.position.x < 0.0f ) ? ( 1.0f ) : ( -1.0f ), 0.0f, 0.0f );
			
				ProjectileBehaviour.Fire( m_SpawnPoint.transform.position, m_ProjectileSpeed, direction );
				
				if( m_Animator )
				{
					m_Animator.SetTrigger( "Fire" );
				}
			}
		}
		
		m_CurrentShot++;
		
		return ( m_CurrentShot >= m_FiringPattern.Length );
	}
	
	GameObject GetProjectile()
	{
		return cDungeon_ObjectManager.GetInstance().GetObject( m_ObjectType, false );
	}
}
