/*
 * Pairs the dungeon and sailing settings for one difficulty level.
 */
using UnityEngine;

[System.Serializable]
public class cDifficultyLevel
{
  public cDungeonDifficultyInfo m_DungeonDifficulty = null;
  public cSailingDifficultyInfo m_SailingDifficulty = null;
}
