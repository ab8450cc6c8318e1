/*
 * How fast a walker moves along its route.
 */
public enum MoveType
{
	WALK,
	RUN,
	SLOW_WALK
}
