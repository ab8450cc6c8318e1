/*
 * A behaviour tree bound to one input: each Update evaluates the root and ticks it, or leaves it
 * when its evaluation fails.
 */
namespace CBehaviorTree
{
	public class BevTree<T>
	{
		private T input;

		public BevNode<T> Root { get; set; }

		public BevTree(T input)
		{
			this.input = input;
		}

		public void Update()
		{
			if (Root.Evaluate(input))
			{
				Root.Tick(input, input);
			}
			else
			{
				Root.Transition(input);
			}
		}
	}
}
