using System.Collections.Generic;

/// <summary>
/// Per-difficulty dungeon settings, held by cDifficultyLevel: the course layout, the coins and
/// dig spots shown on it and the end-chest reward table.
/// </summary>
[System.Serializable]
public class cDungeonDifficultyInfo
{
	/// <summary>
	/// Difficulty of each set along the course, in order; RANDOM picks one of the first four.
	/// </summary>
	public List<cDungeon_Set.eDifficulty> m_SetDifficulties = new List<cDungeon_Set.eDifficulty>();

	public int m_CoinSpawnAmount;
	public int m_XMTSAmount;

	public cDungeonReward m_Reward = new cDungeonReward();
}
