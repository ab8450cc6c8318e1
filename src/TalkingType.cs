/*
 * Kind of a talking line: the bull's own idle line, or its reaction to something that happened.
 */
public enum TalkingType
{
	SELF = 0,
	OUTER = 1
}
