/*
 * Which side of a navigation line's plane a point is on.
 */
public enum OnLinePlaneState
{
	FRONT,
	BACK
}
