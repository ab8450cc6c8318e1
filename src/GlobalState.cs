/*
 * A walker's mood (PeopleAI): going about, scared, running away, coming back.
 */
public enum GlobalState
{
	NORMAL,
	SCARE,
	ESCAPE,
	BACK
}
