/*
 * Three static per-axis flags, all true by default.
 */
using UnityEngine;

public class Zero {
	
	public static 	bool onZeroX = true;
	public static 	bool onZeroY = true;
	public static 	bool onZeroZ = true;

}
