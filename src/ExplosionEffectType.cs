/*
 * Which explosion effect InteractHandlerMananger plays.
 */
public enum ExplosionEffectType
{
	NONE,
	BOMB,
	BigCLAMP_BOMB,
	BEER_BOMB
}
