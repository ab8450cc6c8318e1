/*
 * An entity of a BaseWorld, known by its id: the world starts, updates and resets it, and
 * delivers it messages through handleMessage.
 */
public class BaseGameEntity
{
	private int id;

	public BaseGameEntity(int id)
	{
		this.id = id;
	}

	public int getId()
	{
		return id;
	}

	public virtual void Init()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void Reset()
	{
	}

	public virtual void handleMessage(MStateMachine.Message message)
	{
	}
}
