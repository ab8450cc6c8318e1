// Stand-in for UnityEngine.Collision and ContactPoint (the engine is not rebuilt): what a contact message
// carries, filled by Physics.
namespace UnityEngine
{
	public class Collision
	{
		public Collider collider { get; internal set; }
		public ContactPoint[] contacts { get; internal set; } = new ContactPoint[0];
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
	}

	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
	}
}
