/*
 * Resets the child trail renderers whenever the object is enabled. Awake stores each trail's time
 * by index; OnEnable sets the time to -1, and the next Update restores the stored value. SetActive
 * turns the renderers on or off without touching the object.
 */
using System.Collections.Generic;
using UnityEngine;

public class cTrailObject : MonoBehaviour
{
  TrailRenderer[] m_Trails;
  List<float> m_fTrailTimes = new List<float>();
  bool m_bJustActivated;

  private void Awake()
  {
    m_Trails = GetComponentsInChildren<TrailRenderer>();
    if (m_Trails != null)
    {
      for (int i = 0; i < m_Trails.Length; i++)
        m_fTrailTimes.Add(m_Trails[i].time);
    }
  }

  private void Update()
  {
    if (m_bJustActivated)
    {
      ResetTrail(false);
      m_bJustActivated = false;
    }
  }

  private void OnEnable()
  {
    ResetTrail(true);
    m_bJustActivated = true;
  }

  void ResetTrail( bool bInitialFire)
  {
    for (int i = 0; i < m_Trails.Length; i++)
    {
      if (bInitialFire)
        m_Trails[i].time = -1.0f;
      else
        m_Trails[i].time = m_fTrailTimes[i];
    }
  }

  public void SetActive( bool bActive )
  {
    if (m_Trails != null)
    {
      for (int i = 0; i < m_Trails.Length; i++)
        m_Trails[i].enabled = bActive;
    }
  }

}
