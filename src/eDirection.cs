/// <summary>
/// Hop direction of the dungeon hero, in clockwise quarter turns from +z: the turning code uses
/// value × 90 as the Y rotation. NORTH is the compass name of forwards.
/// </summary>
public enum eDirection
{
	DIRECTION_FORWARDS = 0,
	DIRECTION_RIGHT = 1,
	DIRECTION_BACKWARDS = 2,
	DIRECTION_LEFT = 3,

	NORTH = DIRECTION_FORWARDS,
}
