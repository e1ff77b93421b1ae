/*
 * Drives looping time values into shader properties each frame: every listed shared material gets
 * its own scaled, wrapping timer, and an optional global shader value cycles between 0 and 1.
 * Start must run first to turn property names into IDs and fix how many entries Update walks.
 */
using UnityEngine;
using System.Collections.Generic;

public class cSharedMaterialTimeProperty : MonoBehaviour 
{
  [Header("Global value settings: MaxTime = 1.0 TimeMultiplier = 1.0")]
  public bool m_UseGlobalValue; 
  public string m_GlobalPropertyName = "_MaterialTime";
  private int m_nGlobalMaterialTimeID;
  private float m_fGlobalCurrentTime;
  
  [System.Serializable] 
  public class cMaterialSetup
  {
    public string m_Name = "Material name";    
    [HideInInspector] public Material m_SharedMaterial;
    public string m_PropertyName = "_MaterialTime";
    [HideInInspector] public int m_PropertyNameID;
    public float   m_CurrentTime;
    public float   m_TimeMax = 1.0f;
    public float   m_TimeMultiplier = 1.0f;
  }

  [Header("Set up shared materials")]
  public List<cMaterialSetup> m_SharedMaterials = new List<cMaterialSetup>();

  private int m_nMaterialsCount;

  private cMaterialSetup m_SetupReference;

  void Start()
  {
    m_nGlobalMaterialTimeID = Shader.PropertyToID(m_GlobalPropertyName);
    // The count is cached here, so entries added to the list after Start are not animated.
    m_nMaterialsCount = m_SharedMaterials.Count;
    for(int i = 0; i < m_nMaterialsCount; ++i)
    {
      m_SharedMaterials[i].m_PropertyNameID = Shader.PropertyToID(m_SharedMaterials[i].m_PropertyName);
    }
  }

	void Update () 
  {
    float fDeltaTime = Time.deltaTime;
    for(int i = 0; i < m_nMaterialsCount; ++i)
    {
      m_SetupReference = m_SharedMaterials[i];
      m_SetupReference.m_CurrentTime += fDeltaTime * m_SetupReference.m_TimeMultiplier;
      // Wraps by subtracting the max rather than resetting: with TimeMax 1.0, 0.95 plus a 0.1 step
      // gives 0.05.
      if(m_SetupReference.m_CurrentTime > m_SetupReference.m_TimeMax)
      {
        m_SetupReference.m_CurrentTime -= m_SetupReference.m_TimeMax;
      }
      m_SetupReference.m_SharedMaterial.SetFloat(m_SetupReference.m_PropertyNameID, m_SetupReference.m_CurrentTime);
    }

    if(m_UseGlobalValue)
    {
      // The global timer uses no multiplier and wraps at 1.0.
      m_fGlobalCurrentTime += fDeltaTime;
      if(m_fGlobalCurrentTime > 1.0f)
      {
        m_fGlobalCurrentTime -= 1.0f;
      }
      Shader.SetGlobalFloat(m_nGlobalMaterialTimeID, m_fGlobalCurrentTime);
    }
  }
}
