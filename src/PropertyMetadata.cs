/*
 * One member of a data class as ParseData and LvTargetViewTracker map it: the field or property,
 * whether it is a field, and its type.
 */
internal struct PropertyMetadata
{
	public System.Reflection.MemberInfo Info;
	public bool IsField;
	public System.Type Type;
}
