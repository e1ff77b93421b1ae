/// <summary>
/// Pooled particle effects. NONE and INVALID bound the valid range; animation events name the
/// others by their exact text (cEffectType.GetType), and prefabs store the number, so keep the order.
/// </summary>
public enum eEffectTypes
{
	EFFECT_TYPE_NONE = 0,

	EFFECT_TYPE_COIN_PICKUP,
	EFFECT_TYPE_PROJECTILE_WARNING,
	EFFECT_TYPE_WATER_SPLASH,
	EFFECT_TYPE_LAVA_SPLASH,
	EFFECT_TYPE_DUST,

	EFFECT_TYPE_INVALID
}
