/*
 * What a behaviour tree node reports after a tick: still running, or done.
 */
namespace CBehaviorTree
{
	public enum BevRunningStatus
	{
		k_BRS_Executing,
		k_BRS_Finish,
	}
}
