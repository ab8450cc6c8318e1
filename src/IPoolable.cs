/*
 * An object kept in an ObjectPool: IReset clears it when it goes back to the pool.
 */
public interface IPoolable
{
	void IReset();

	void IDestory();
}
