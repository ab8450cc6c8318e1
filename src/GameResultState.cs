/*
 * How the last level ended (GameState).
 */
public enum GameResultState
{
	EMPTY,
	VICTORY,
	FAILED
}
