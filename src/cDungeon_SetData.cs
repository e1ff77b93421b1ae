using System;
using System.Collections.Generic;

/// <summary>
/// Index entry for a set template: where Resources loads it from, how often it is picked and the
/// difficulty pools it belongs to.
/// </summary>
[Serializable]
public class cDungeon_SetData
{
	public string m_Path;
	public float m_SpawnWeight = 1.0f;
	public List<cDungeon_Set.eDifficulty> m_Difficulty = new List<cDungeon_Set.eDifficulty>();
}
