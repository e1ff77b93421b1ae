using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class cDungeonReward
{
  public float m_CoinsChance = 0.0f;
  public float m_ScoreChance = 0.0f;
  public float m_MapFragmentsChance = 0.0f;

  public Vector2 m_CoinRange = Vector2.zero;

  public List<cDungeonRewardChance> m_Scores = new List<cDungeonRewardChance>();

  public List<cDungeonRewardChance> m_MapFragmentsWhenZero = new List<cDungeonRewardChance>();
  public List<cDungeonRewardChance> m_MapFragmentsWhenOne = new List<cDungeonRewardChance>();
  public List<cDungeonRewardChance> m_MapFragmentsWhenTwo = new List<cDungeonRewardChance>();

  public int GetCoins()
  {
    // The integer Random.Range excludes its max, hence +1; e.g. a range of 5 to 10 can give 10.
    return Random.Range((int)m_CoinRange.x, (int)m_CoinRange.y + 1);
  }

  public int GetScore()
  {
    return GetRewardChanceAmount(m_Scores);
  }

  public int GetMapFragments(int current)
  {
    // Only counts 0, 1 and 2 have tables; any other count gives 0.
    if (current == 0)
    {
      return GetRewardChanceAmount(m_MapFragmentsWhenZero);
    }
    else if (current == 1)
    {
      return GetRewardChanceAmount(m_MapFragmentsWhenOne);
    }
    else if (current == 2)
    {
      return GetRewardChanceAmount(m_MapFragmentsWhenTwo);
    }

    return 0;
  }
  /// <summary>
  /// Weighted pick: roll within the total and subtract weights until it runs out; e.g. weights 1
  /// and 3 pick the second entry three times in four. The last entry takes whatever rounding
  /// leaves over, and an empty table gives 0.
  /// </summary>
  private int GetRewardChanceAmount(List<cDungeonRewardChance> amounts)
  {
    float totalChance = 0.0f;

    int loop = 0;
    for(; loop < amounts.Count; ++loop)
    {
      totalChance += amounts[loop].m_Chance;
    }

    float chance = Random.Range(0.0f, totalChance);

    loop = 0;
    for (; loop < amounts.Count - 1; ++loop)
    {
      chance -= amounts[loop].m_Chance;

      if(chance <= 0.0f)
      {
        break;
      }
    }

    return amounts.Count > 0 ? amounts[loop].m_Amount : 0;
  }
}
