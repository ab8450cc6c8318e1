/*
 * The entities of the world, by id: registering an id again replaces the entity held for it.
 */
using System.Collections.Generic;

public class EntityManager
{
	private Dictionary<int, BaseGameEntity> entities = new Dictionary<int, BaseGameEntity>();

	public void registerEntity(BaseGameEntity entity)
	{
		entities[entity.getId()] = entity;
	}

	public BaseGameEntity GetEnity(int id)
	{
		BaseGameEntity entity;
		entities.TryGetValue(id, out entity);
		return entity;
	}

	public void OnStart()
	{
		foreach (BaseGameEntity entity in entities.Values)
		{
			entity.Start();
		}
	}

	public void Update()
	{
		foreach (BaseGameEntity entity in entities.Values)
		{
			entity.Update();
		}
	}

	public void Reset()
	{
		foreach (BaseGameEntity entity in entities.Values)
		{
			entity.Reset();
		}
	}
}
