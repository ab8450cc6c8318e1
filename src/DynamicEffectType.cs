/*
 * Kind of reward that flies to the top bar (DynamicBonusEffect).
 */
public enum DynamicEffectType
{
	EMPTY,
	COIN,
	GEM,
	HAMBURGER,
	PARTS,
	PROP,
	BOX
}
