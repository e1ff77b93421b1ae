/// <summary>
/// Kinds of pooled dungeon objects (cDungeon_ObjectType.m_Type). The value is the entry's index in
/// cDungeon_ObjectManager's per-environment lists, where index 2 is the spade.
/// </summary>
public enum eObjectTypes
{
	OBJECT_TYPE_PROJECTILE_01 = 0,
	OBJECT_TYPE_PROJECTILE_02 = 1,
	OBJECT_TYPE_SPADE = 2,
}
