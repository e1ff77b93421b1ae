/*
 * Cannon ball obstacle that travels toward negative Z at a random, difficulty-scaled speed. On any
 * hit it plays its Destroy animation before deactivating. cObstacleInfo only holds a prefab list
 * and a maximum amount.
 */
using UnityEngine;

[System.Serializable]
public class cObstacleInfo
{
  public GameObject[] m_Prefabs;
  public int m_MaxAmount;
}

public class cSailing_Obstacle_CannonBall : cSailing_Obstacle
{
  public float m_MinSpeed = 1.0f;
  public float m_MaxSpeed = 2.0f;

  private float m_MovementSpeed = 1.0f;
  private bool m_bDying = false;
  private float m_DifficultyAdjustment = 1.0f;

  protected override void AdditionalAwake()
  {
    // Read once per instance, so later difficulty changes only reach newly created balls.
    m_DifficultyAdjustment = cMasterManager.GetInstance().m_DifficultyManager.GetSailingObstacleSpeedModifier();
  }

  protected override void OnSpawn()
  {
    m_MovementSpeed = Random.Range(m_MinSpeed, m_MaxSpeed);
    // E.g. a range of 1..2 with a modifier of 1.5 gives 1.5 to 3 units per second.
    m_MovementSpeed *= m_DifficultyAdjustment;
    m_bDying = false;

    // The integer range excludes 2, so each fire sound has an even chance.
    if (UnityEngine.Random.Range(0, 2) == 0)
    {
      cAudioManager.GetInstance().TryPlaySound(cAudioManager.eSound.CANNON_BALL_FIRE, null, true);
    }
    else
    {
      cAudioManager.GetInstance().TryPlaySound(cAudioManager.eSound.CANNON_BALL_FIRE_2, null, true);
    }
  }

  protected override void OnHitSomething(Collider other)
  {
    Die();
  }

  private void Die()
  {
    ActivateTrigger("Destroy");
    m_bDying = true;
    cAudioManager.GetInstance().TryPlaySound(cAudioManager.eSound.DEATH_SHIP_CANNON_BALL, null, true);
  }

  protected override void UpdateObstacle()
  {
    if (m_bDying)
    {
      //If we don't have an animator just kill me.
      if (m_Animator != null)
      {
        AnimatorStateInfo animInfo = m_Animator.GetCurrentAnimatorStateInfo(0);
        if (animInfo.IsName("Destroy"))
        {
          // Waits until the Destroy state has played through and no transition is running before
          // deactivating.
          if (m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f)
          {
            if (m_Animator.IsInTransition(0) == false)
            {
              Deactivate();
            }
          }
        }
      }
      else
      {
        Deactivate();
      }
    }
    else
    {
      Vector3 position = transform.localPosition;
      position.z -= m_MovementSpeed * Time.deltaTime;
      transform.localPosition = position;
    }
  }


}
