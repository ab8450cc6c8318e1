/*
 * Sounds named by what they accompany; the value is the sound id that SoundManager plays.
 */
public enum SoundType
{
	COIN_ADD = 10,
	DAILY_BOX_APPEAR = 11,
	EXP_ADD = 17,
	SLOTING = 18
}
