/*
 * Which low-value warning the play screen's overlay shows.
 */
public enum HpHungerTipType
{
	NONE,
	HP,
	HUNGER
}
