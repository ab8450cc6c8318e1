/*
 * When a parallel node counts as finished: k_PFC_AND once every child has finished.
 */
namespace CBehaviorTree
{
	public enum E_ParallelFinishCondition
	{
		k_PFC_AND,
	}
}
