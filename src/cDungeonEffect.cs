/*
 * Serializable effect settings. Awake is not a Unity callback on this plain class, so the owner
 * must call it to record the starting local height.
 */
using UnityEngine;

[System.Serializable]
public class cDungeonEffect
{
  public GameObject m_Effect;
  public int m_Copies;
  public bool m_RetainHeight;

  float m_fOriginalHeight;

  public void Awake()
  {
    m_fOriginalHeight = m_Effect.transform.localPosition.y;
  }

  public float GetOriginalHeight()
  {
    return m_fOriginalHeight;
  }
}
