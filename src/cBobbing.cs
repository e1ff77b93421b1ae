/*
 * Bobs the object on a sine wave around the local Y captured in Awake, leaving X and Z untouched.
 */
using UnityEngine;

public class cBobbing : MonoBehaviour
{
  //-------------------------------------
  // Inspector accessable.
  public float m_fBobSpeedMultiplier = 1.0f;
  public float m_fBobAmount = 0.25f;

  //-------------------------------------
  // Private variables.
  private float m_BobTimer = 0.0f;
  private float m_OriginalYPos = 0.0f;

  //-------------------------------------
  // Private functions.
  private void Awake()
  {
    m_OriginalYPos = transform.localPosition.y;
  }

  private void OnEnable()
  {
    // A random starting phase keeps copies that are enabled together from bobbing in step.
    m_BobTimer = Random.Range(0.0f, 1.0f);
  }

  private void Update()
  {
    Vector3 position = this.transform.localPosition;

    m_BobTimer += Time.deltaTime * m_fBobSpeedMultiplier;
    // Sine spans -1..1, so an amount of 0.25 keeps y within 0.25 of the start; one cycle takes
    // 2π/speed seconds.
    position.y = m_OriginalYPos + (Mathf.Sin(m_BobTimer) * m_fBobAmount);

    transform.localPosition = position;
  }

}
