/*
 * Projectile that flies along a fixed direction until it leaves the horizontal band from -4 to 4,
 * then hides its visible child and turns itself off after m_DeathTime seconds. Fire activates it,
 * sets position, speed and facing, spawns a warning effect and plays an optional sound. Update
 * moves it or counts down, and does nothing at all while Time.timeScale is 0.
 */
using UnityEngine;

public class cDungeon_Projectile : MonoBehaviour
{
    private enum eState
    {
        STATE_FIRING,
        STATE_DEAD
    }

    public GameObject m_Projectile;
    /// <summary>
    /// Delay in seconds between leaving the band and the whole object being deactivated.
    /// </summary>
    public float m_DeathTime;

    private eState m_State;
    private float m_fSpeed;
    private Vector3 m_Direction;
    private float m_fTimer;

    private cIngameSound m_Sound;
	
	void Awake()
	{        
        // Optional; Fire only plays a sound if one is found in the children.
        m_Sound = GetComponentInChildren<cIngameSound>();
    }
	
	void Update()
	{
        if(Time.timeScale > 0.0f)
        {
		    switch(m_State)
		    {
		    case eState.STATE_FIRING:
                // m_Direction is not normalised, so its length scales the speed; from x = 0 with
                // direction (1,0,0) and speed 5, x passes 4 after 0.8 seconds.
                transform.position = transform.position + (m_Direction * m_fSpeed * Time.deltaTime);

                if(transform.position.x < -4.0f || transform.position.x > 4.0f)
                {
                    SetState(eState.STATE_DEAD);
                }

                break;
            case eState.STATE_DEAD:
            {
                m_fTimer += Time.deltaTime;
                if(m_fTimer >= m_DeathTime)
                {
                    gameObject.SetActive(false);
                }

                break;
            }
            }
        }
    }

    public void Fire(Vector3 From, float fSpeed, Vector3 Direction)
    {
        gameObject.SetActive(true);

        transform.position = From;
        m_fSpeed = fSpeed;
        m_Direction = Direction;

        // The warning effect is rotated opposite to the projectile's facing: zero when firing
        // left, 180 degrees about Y when firing right.
        Vector3 rotation = Vector3.zero;

        SetState(eState.STATE_FIRING);

        if (m_Direction.x < 0.0f)
        {
            transform.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
        }
        else
        {
            transform.localEulerAngles = Vector3.zero;
            rotation = new Vector3(0.0f, 180.0f, 0.0f);
        }

        cEffectManager.GetInstance().SpawnEffect(eEffectTypes.EFFECT_TYPE_PROJECTILE_WARNING, From, rotation);
        if(m_Sound != null)
        {
            m_Sound.PlaySound();
        }
    }

    /// <summary>
    /// Shows the visible child while firing and hides it while dead, and resets the timer on every
    /// state change so the death delay starts fresh.
    /// </summary>
    private void SetState(eState State)
    {
        switch (State)
        {
            case eState.STATE_FIRING:
                m_Projectile.SetActive(true);
            break;
            case eState.STATE_DEAD:
                m_Projectile.SetActive(false);
            break;
        }
        m_fTimer = 0.0f;
        m_State = State;
    }
}
