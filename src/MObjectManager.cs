/*
 * Shared string constants naming prop, group, sludge and rake objects.
 */
using UnityEngine;

public class MObjectManager
{		
	public const string Prop = "prop";
	public const string PropGroup = "Group";
	
	public const string Sludge = "Sludge";
	
	public const string Rake = "Rake";
	
	public const string RakeClone = "Rake(Clone)";
}
