/*
 * Whether a level is being played or paused (GameState).
 */
public enum PlayState
{
	EMPTY,
	PLAY,
	PAUSE
}
