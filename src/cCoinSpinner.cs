/*
 * Animates a child coin from the rest pose captured in Awake. A curve adds a vertical offset over
 * time, and a steady spin turns the coin around local Y once per revolution time. OnEnable
 * restores the rest pose and restarts both timers.
 */
using UnityEngine;

public class cCoinSpinner : MonoBehaviour
{
  public GameObject m_Coin;
  public AnimationCurve m_Bounce;
  public float m_RevolutionTime;

  private Vector3 m_CoinPosition;
  private Vector3 m_CoinRotation;

  private float m_fBounceTimer;
  private float m_fRotationTimer;

  void Awake()
  {
    if (m_Coin != null)
    {
      m_CoinPosition = m_Coin.transform.localPosition;
      m_CoinRotation = m_Coin.transform.localEulerAngles;
    }
  }

  void OnEnable()
  {
    if (m_Coin != null)
    {
      m_Coin.transform.localPosition = m_CoinPosition;
      m_Coin.transform.localEulerAngles = m_CoinRotation;
    }

    m_fBounceTimer = 0.0f;
    m_fRotationTimer = 0.0f;
  }

  void Update ()
  {
    // An empty curve skips the bounce.
    if (m_Bounce.length > 0 )
    {
      m_fBounceTimer += Time.deltaTime;
      float modifier = m_CoinPosition.y + m_Bounce.Evaluate(m_fBounceTimer);
      m_Coin.transform.localPosition = new Vector3(m_CoinPosition.x, modifier, m_CoinPosition.z);
    }

    if (m_RevolutionTime > 0.0f )
    {
      m_fRotationTimer += Time.deltaTime;
      if (m_fRotationTimer >= m_RevolutionTime)
        m_fRotationTimer -= m_RevolutionTime;

      // The timer is wrapped once per frame into 0..revolution time; e.g. a 2 s revolution at 0.5
      // s adds 90 degrees to the rest Y angle.
      float modifier = (m_fRotationTimer / m_RevolutionTime) * 360.0f;
      m_Coin.transform.localEulerAngles = new Vector3(m_CoinRotation.x, m_CoinRotation.y + modifier, m_CoinRotation.z);
    }
  }
}
