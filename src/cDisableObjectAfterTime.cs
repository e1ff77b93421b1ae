/*
 * Counts down from the set time each time the object is enabled, and deactivates the object on
 * reaching zero.
 */
using UnityEngine;

public class cDisableObjectAfterTime : MonoBehaviour
{
  public float m_TimeTillDisable;
  public bool m_bFixedDeltaTime;

  float m_fTimer;

  void OnEnable()
  {
    m_fTimer = m_TimeTillDisable;
  }

  void Update()
  {
    // A zero or negative start time never disables the object.
    if (m_fTimer > 0)
    {
      if (m_bFixedDeltaTime)
      {
        m_fTimer -= Time.fixedDeltaTime;
      }
      else
      {
        m_fTimer -= Time.deltaTime;
      }

      if (m_fTimer <= 0)
      {
        gameObject.SetActive(false);
      }
    }
  }
}
