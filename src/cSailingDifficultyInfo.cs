/*
 * Tuning values for one sailing difficulty. m_ObstacleChances has one entry per obstacle type,
 * sized by the obstacle enum's COUNT.
 */
using UnityEngine;


[System.Serializable]
public class cSailingDifficultyInfo
{
  public float m_LevelTime;
  public float m_PlayerSpeed;

  public int m_PickUpCount;

  public float m_ObstacleSpeedModfier;
  public float m_ObstaclesSpawnPerRow;
  public int[] m_ObstacleChances = new int[(int)cSailing_ObstacleManager.eObstacleType.COUNT];
}
