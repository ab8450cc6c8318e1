/*
 * The hide nodes a level object can sit under, named after the node's path (Dynamic/HideNode0).
 */
public enum HideType
{
	DYNAMIC_HIDENODE0,
}
