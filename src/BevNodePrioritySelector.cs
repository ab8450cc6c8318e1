/*
 * Priority selector: runs the first child, in the order they were added, whose evaluation passes.
 * When another child is chosen than the one running, the running one is left first.
 */
namespace CBehaviorTree
{
	public class BevNodePrioritySelector<T> : BevNode<T>
	{
		private int currentSelectedIndex = -1;
		private int lastSelectedIndex = -1;

		public BevNodePrioritySelector(BevNode<T> _o_ParentNode)
			: base(_o_ParentNode, null)
		{
		}

		protected override bool _DoEvaluate(T input)
		{
			currentSelectedIndex = -1;
			for (int i = 0; i < childNodes.Count; i++)
			{
				if (childNodes[i].Evaluate(input))
				{
					currentSelectedIndex = i;
					return true;
				}
			}
			return false;
		}

		internal override BevRunningStatus Tick(T input, T output)
		{
			if (currentSelectedIndex != lastSelectedIndex)
			{
				Transition(input);
				lastSelectedIndex = currentSelectedIndex;
			}
			BevRunningStatus status = childNodes[lastSelectedIndex].Tick(input, output);
			if (status == BevRunningStatus.k_BRS_Finish)
			{
				lastSelectedIndex = -1;
			}
			return status;
		}

		internal override void Transition(T input)
		{
			if (lastSelectedIndex >= 0)
			{
				childNodes[lastSelectedIndex].Transition(input);
				lastSelectedIndex = -1;
			}
		}
	}
}
