/*
 * One weighted entry in a reward table: the amount given and its weight relative to the other
 * entries.
 */
using UnityEngine;

[System.Serializable]
public class cDungeonRewardChance
{
  public int m_Amount = 0;
  public float m_Chance = 0.0f;
}
