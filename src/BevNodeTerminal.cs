/*
 * Leaf of a behaviour tree: on its first tick it enters, then executes on every tick until
 * _DoExecute reports Finish, and exits; a parent that leaves it while it runs makes it exit too.
 */
using CBehaviorTree;

public class BevNodeTerminal<T> : BevNode<T>
{
	private bool running;

	public BevNodeTerminal(BevNode<T> _o_ParentNode, BevNodePrecondition<T> _o_NodePrecondition)
		: base(_o_ParentNode, _o_NodePrecondition)
	{
	}

	internal override BevRunningStatus Tick(T input, T output)
	{
		if (!running)
		{
			_DoEnter(input);
			running = true;
		}
		SetActiveNode(this);
		BevRunningStatus status = _DoExecute(input, output);
		if (status == BevRunningStatus.k_BRS_Finish)
		{
			running = false;
			_DoExit(input, status);
			SetActiveNode(null);
		}
		return status;
	}

	// Left by its parent while still running: it exits with the Executing status.
	internal override void Transition(T input)
	{
		if (running)
		{
			running = false;
			_DoExit(input, BevRunningStatus.k_BRS_Executing);
			SetActiveNode(null);
		}
	}

	protected virtual void _DoEnter(T input)
	{
	}

	protected virtual BevRunningStatus _DoExecute(T input, T output)
	{
		return BevRunningStatus.k_BRS_Finish;
	}

	protected virtual void _DoExit(T input, BevRunningStatus _ui_ExitID)
	{
	}
}
