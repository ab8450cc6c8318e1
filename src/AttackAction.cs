/*
 * How the bull attacks: with its horns, with its weapon, or with the basketball ejector.
 */
public enum AttackAction
{
	ATTACK_ONLY,
	ATTACK_USE_WEAPON,
	ATTACK_EJECTOR_BASKETBALL
}
