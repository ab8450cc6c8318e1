/*
 * A state of a StateMachine<T>: Enter when it becomes current, Execute on every update, Exit when
 * left, and OnMessage offered each message (true when it handled it). All do nothing by default.
 */
public class State<T>
{
	public virtual void Enter(T owner)
	{
	}

	public virtual void Execute(T owner)
	{
	}

	public virtual void Exit(T owner)
	{
	}

	public virtual bool OnMessage(T owner, MStateMachine.Message message)
	{
		return false;
	}
}
