/*
 * Parallel node: each tick it runs every child whose evaluation passes, side by side, and leaves
 * the ones that stopped passing. It finishes by its condition: k_PFC_AND when no child is still
 * executing after the tick.
 */
using System.Collections.Generic;

namespace CBehaviorTree
{
	public class BevNodeParallel<T> : BevNode<T>
	{
		private E_ParallelFinishCondition finishCondition;
		private List<bool> childPassed = new List<bool>();

		public BevNodeParallel(BevNode<T> _o_ParentNode, E_ParallelFinishCondition condition)
			: base(_o_ParentNode, null)
		{
			finishCondition = condition;
		}

		protected override bool _DoEvaluate(T input)
		{
			bool anyPassed = false;
			childPassed.Clear();
			foreach (BevNode<T> child in childNodes)
			{
				bool passed = child.Evaluate(input);
				childPassed.Add(passed);
				anyPassed |= passed;
			}
			return anyPassed;
		}

		internal override BevRunningStatus Tick(T input, T output)
		{
			int finishedCount = 0;
			for (int i = 0; i < childNodes.Count; i++)
			{
				if (!childPassed[i])
				{
					childNodes[i].Transition(input);
					finishedCount++;
				}
				else if (childNodes[i].Tick(input, output) == BevRunningStatus.k_BRS_Finish)
				{
					finishedCount++;
				}
			}
			if (finishCondition == E_ParallelFinishCondition.k_PFC_AND && finishedCount == childNodes.Count)
			{
				return BevRunningStatus.k_BRS_Finish;
			}
			return BevRunningStatus.k_BRS_Executing;
		}

		internal override void Transition(T input)
		{
			foreach (BevNode<T> child in childNodes)
			{
				child.Transition(input);
			}
		}
	}
}
