/// <summary>
/// What the end-of-dungeon chest gives; matches cDungeonReward's three chances.
/// </summary>
public enum eDungeonReward
{
	COINS = 0,
	SCORE,
	MAP_FRAGMENTS,
}
