// Stand-in for UnityEngine.Joint and SpringJoint (the engine is not rebuilt): they hold their values; nothing
// pulls on the bodies.
namespace UnityEngine
{
	public class Joint : Component
	{
		public Rigidbody connectedBody { get; set; }
	}

	public class SpringJoint : Joint
	{
		public float minDistance { get; set; }
		public float maxDistance { get; set; }
	}
}
