/*
 * What a hit does to its target besides damage.
 */
public enum AttackEffect
{
	NONE,
	KNOCK_DOWN,
	BOMB_UP
}
