/*
 * State machine of one owner: a current state, the previous one and a global state that runs
 * beside it. Update runs the global state and then the current one; a message goes to the
 * current state first and to the global state if the current one did not handle it.
 */
namespace MStateMachine
{
	public class StateMachine<T>
	{
		private T owner;
		private State<T> currentState;
		private State<T> previousState;
		private State<T> globalState;

		public State<T> CurState
		{
			get { return currentState; }
			set { currentState = value; }
		}

		// Sets the states without entering them.
		public void Init(T owner, State<T> currentState, State<T> previousState, State<T> globalState)
		{
			this.owner = owner;
			this.currentState = currentState;
			this.previousState = previousState;
			this.globalState = globalState;
		}

		public void Update()
		{
			if (globalState != null)
			{
				globalState.Execute(owner);
			}
			if (currentState != null)
			{
				currentState.Execute(owner);
			}
		}

		public void ChangeState(State<T> newState)
		{
			previousState = currentState;
			if (currentState != null)
			{
				currentState.Exit(owner);
			}
			currentState = newState;
			currentState.Enter(owner);
		}

		public void HandleMessage(Message message)
		{
			if (currentState != null && currentState.OnMessage(owner, message))
			{
				return;
			}
			if (globalState != null)
			{
				globalState.OnMessage(owner, message);
			}
		}
	}
}
