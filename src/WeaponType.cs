/*
 * The weapons the bull can equip, in weapon id order (Weapon.GetWeaponType / GetWeaponIdByType map them).
 */
public enum WeaponType
{
	EMPTY,
	MBK,
	BEER_SHELL_EJECTOR,
	BIG_CLAMP,
	CHARGE,
	CATAPULT,
	MISSILE_EJECTOR,
	ATOMICTANK
}
