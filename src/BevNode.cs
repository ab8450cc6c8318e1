/*
 * Base of every behaviour tree node. A node passes its evaluation when its precondition (if any)
 * and its own _DoEvaluate hold; a ticked node runs and reports Executing or Finish; Transition
 * stops it when its parent leaves it. The running terminal is reported up as the active node.
 */
using System.Collections.Generic;
using CBehaviorTree;

public abstract class BevNode<T>
{
	protected List<BevNode<T>> childNodes = new List<BevNode<T>>();
	private BevNode<T> parentNode;
	private BevNodePrecondition<T> nodePrecondition;
	private BevNode<T> activeNode;
	private string debugName;

	public BevNode(BevNode<T> _o_ParentNode, BevNodePrecondition<T> _o_NodePrecondition)
	{
		parentNode = _o_ParentNode;
		nodePrecondition = _o_NodePrecondition;
	}

	public void AddChildNode(BevNode<T> _o_ChildNode)
	{
		childNodes.Add(_o_ChildNode);
	}

	public void SetNodePrecondition(BevNodePrecondition<T> _o_NodePrecondition)
	{
		nodePrecondition = _o_NodePrecondition;
	}

	public BevNode<T> oGetActiveNode()
	{
		return activeNode;
	}

	public string GetDebugName()
	{
		return debugName;
	}

	public void SetDebugName(string _debugName)
	{
		debugName = _debugName;
	}

	internal bool Evaluate(T input)
	{
		return (nodePrecondition == null || nodePrecondition.ExternalCondition(input)) && _DoEvaluate(input);
	}

	protected virtual bool _DoEvaluate(T input)
	{
		return true;
	}

	internal abstract BevRunningStatus Tick(T input, T output);

	internal abstract void Transition(T input);

	// The running node is recorded here and on every node above it, up to the root.
	protected void SetActiveNode(BevNode<T> node)
	{
		activeNode = node;
		if (parentNode != null)
		{
			parentNode.SetActiveNode(node);
		}
	}
}
