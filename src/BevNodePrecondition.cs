/*
 * Guard attached to a behaviour tree node: the node may only run while ExternalCondition holds.
 */
public abstract class BevNodePrecondition<T>
{
	public abstract bool ExternalCondition(T input);
}
