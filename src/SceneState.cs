/*
 * Which scene the game is in: the menu, a story level or endless play.
 */
public enum SceneState
{
	MENUSCENE,
	STORY,
	ENDLESS
}
