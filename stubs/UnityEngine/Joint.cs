// Stand-in for UnityEngine.Joint and SpringJoint (the engine is not rebuilt): they hold their values; Physics keeps a
// spring joint's body within its maxDistance of the connected body.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Joint : Component
	{
		internal static readonly List<Joint> all = new List<Joint>();	// those made so far, for Physics

		public Joint() { all.Add(this); }

		public Rigidbody connectedBody { get; set; }
	}

	public class SpringJoint : Joint
	{
		public float minDistance { get; set; }
		public float maxDistance { get; set; }
	}
}
