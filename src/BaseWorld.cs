/*
 * The world of entities: one entity manager and one message dispatcher shared by all code.
 * Update runs every entity's Update, then delivers the delayed messages that are due.
 */
public class BaseWorld
{
	public static EntityManager entityManager = new EntityManager();
	public static MessageDispatcher messageDispatcher = new MessageDispatcher();

	public BaseGameEntity GetEnity(int id)
	{
		return entityManager.GetEnity(id);
	}

	public void Update()
	{
		entityManager.Update();
		messageDispatcher.DispatchDelayedMessages();
	}
}
