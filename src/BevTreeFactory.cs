/*
 * Builds the composite nodes of a behaviour tree; a node made with a parent is added as that
 * parent's next child.
 */
namespace CBehaviorTree
{
	public static class BevTreeFactory<T>
	{
		public static BevNode<T> CreatePrioritySelectorNode(BevNode<T> _o_Parent, string _debugName)
		{
			return AddNode(_o_Parent, new BevNodePrioritySelector<T>(_o_Parent), _debugName);
		}

		public static BevNode<T> CreateParallelNode(BevNode<T> _o_Parent, E_ParallelFinishCondition _e_Condition, string _debugName)
		{
			return AddNode(_o_Parent, new BevNodeParallel<T>(_o_Parent, _e_Condition), _debugName);
		}

		private static BevNode<T> AddNode(BevNode<T> _o_Parent, BevNode<T> _o_Node, string _debugName)
		{
			if (_o_Parent != null)
			{
				_o_Parent.AddChildNode(_o_Node);
			}
			_o_Node.SetDebugName(_debugName);
			return _o_Node;
		}
	}
}
