/*
 * Which side of a plane a point is on; EMPTY before it is known.
 */
public enum OnPlaneState
{
	EMPTY,
	FROANT,
	BACK
}
