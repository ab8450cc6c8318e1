// Stand-in for UnityEngine.Rigidbody (the engine is not rebuilt): holds the body's values; Physics moves it each
// fixed step by its velocity and turns it by its angular velocity; forces change them as one physics step would.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public enum CollisionDetectionMode { Discrete = 0, Continuous = 1 }

	public class Rigidbody : Component
	{
		internal static readonly List<Rigidbody> all = new List<Rigidbody>();	// those made so far, for Physics

		public Rigidbody() { all.Add(this); }

		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public bool freezeRotation { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public float maxAngularVelocity { get; set; } = 7f;
		public CollisionDetectionMode collisionDetectionMode { get; set; }

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		// The change a force of this mode makes in one fixed step, for a body of this mass.
		Vector3 Change(Vector3 force, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: return force / mass * Time.fixedDeltaTime;
				case ForceMode.Acceleration: return force * Time.fixedDeltaTime;
				case ForceMode.Impulse: return force / mass;
				default: return force;
			}
		}

		public void AddForce(Vector3 force, ForceMode mode) { if (!isKinematic) velocity += Change(force, mode); }

		public void AddTorque(Vector3 torque) { if (!isKinematic && !freezeRotation) angularVelocity += Change(torque, ForceMode.Force); }

		// A force off the centre also spins the body: torque = r x F (the body's centre taken as its position).
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
		{
			if (isKinematic) return;
			velocity += Change(force, mode);
			if (!freezeRotation) angularVelocity += Change(Vector3.Cross(position - this.position, force), mode);
		}

		// The point of the attached colliders' bounds nearest to position.
		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			Collider[] cols = GetComponentsInChildren<Collider>();
			if (cols.Length == 0) return this.position;
			Vector3 best = cols[0].ClosestPointOnBounds(position);
			for (int i = 1; i < cols.Length; i++)
			{
				Vector3 p = cols[i].ClosestPointOnBounds(position);
				if ((p - position).sqrMagnitude < (best - position).sqrMagnitude) best = p;
			}
			return best;
		}
	}
}
