// Stand-in for UnityEngine.Physics, RaycastHit and LayerMask (the engine is not rebuilt). A plain physics: each
// collider is its axis-aligned world bounds. Each fixed step a non-kinematic Rigidbody moves by its velocity (with
// gravity when useGravity, slowed by its drag) and turns by its angular velocity; one under another non-kinematic
// body is carried by it. A spring joint keeps its body within its maxDistance of the connected body. A body coming
// down onto a non-trigger collider without a Rigidbody rests on its top (still falling in the step it arrives).
// Bounds that overlap (or touch) send OnTrigger* (either is a trigger) or OnCollision* (neither is) to both sides
// that are still active. The queries answer from the same bounds. No friction, bounce or springiness; bounds ignore
// rotation. Layers are the engine's built-in ones plus the game's own.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		const float Skin = 0.01f;	// bounds this close touch

		static Vector3 s_Gravity = new Vector3(0f, -9.81f, 0f);
		public static Vector3 gravity { get { return s_Gravity; } set { s_Gravity = value; } }

		// Which layer pairs do not collide.
		static readonly bool[,] s_Ignored = new bool[32, 32];
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { s_Ignored[layer1, layer2] = s_Ignored[layer2, layer1] = ignore; }

		class Shape { public Collider col; public Bounds b; public Rigidbody body; }
		class Contact { public Shape a, b; public bool trigger; }

		static Dictionary<long, Contact> s_Contacts = new Dictionary<long, Contact>();

		// The live ones of the components made so far (the rest dropped from the list); inactive ones skipped.
		static IEnumerable<T> Live<T>(List<T> all) where T : Component
		{
			all.RemoveAll(c => c.go != null && (c.destroyed || c.go.destroyed || !c.go.live));
			foreach (T c in all.ToArray()) if (c.go != null && c.go.activeInHierarchy) yield return c;
		}

		// The enabled colliders of the active objects, with their bounds now and their Rigidbody.
		static List<Shape> Shapes()
		{
			List<Shape> all = new List<Shape>();
			foreach (Collider col in Live(Collider.all))
			{
				if (!col.enabled) continue;
				Shape s = new Shape();
				s.col = col; s.b = col.bounds; s.body = col.attachedRigidbody;
				all.Add(s);
			}
			return all;
		}

		static bool Simulated(Rigidbody body)
		{
			if (body.isKinematic) return false;
			for (Transform t = body.transform.parent; t != null; t = t.parent)
			{
				Rigidbody up = t.GetComponent<Rigidbody>();
				if (up != null && !up.isKinematic) return false;
			}
			return true;
		}

		static bool Touch(Bounds a, Bounds b)
		{
			Vector3 lo = a.min, hi = a.max, olo = b.min, ohi = b.max;
			return lo.x <= ohi.x + Skin && olo.x <= hi.x + Skin && lo.y <= ohi.y + Skin && olo.y <= hi.y + Skin && lo.z <= ohi.z + Skin && olo.z <= hi.z + Skin;
		}

		// One fixed step: bodies move, land, and the contacts are reported (after the scripts' FixedUpdate, as in Unity).
		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			Dictionary<Rigidbody, float> moved = new Dictionary<Rigidbody, float>();
			foreach (Rigidbody body in Live(Rigidbody.all))
			{
				if (!Simulated(body)) continue;
				if (body.useGravity) body.velocity += gravity * dt;
				body.velocity *= Mathf.Clamp01(1f - body.drag * dt);
				Vector3 d = body.velocity * dt;
				body.transform.position += d;
				moved[body] = d.y;
				if (body.freezeRotation) continue;
				// radians a second, at most maxAngularVelocity, slowed by the angular drag
				Vector3 w = body.angularVelocity;
				if (w.magnitude > body.maxAngularVelocity) w = w.normalized * body.maxAngularVelocity;
				w *= Mathf.Clamp01(1f - body.angularDrag * dt);
				body.angularVelocity = w;
				if (w != Vector3.zero) body.transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w.normalized) * body.transform.rotation;
			}

			// A spring joint whose maxDistance is a number holds its body within it of the connected body; what
			// moved it away is stopped.
			foreach (Joint j in Live(Joint.all))
			{
				SpringJoint spring = j as SpringJoint;
				Rigidbody body = j.rigidbody;
				if (spring == null || spring.connectedBody == null || float.IsNaN(spring.maxDistance) || body == null || !Simulated(body)) continue;
				Vector3 off = body.position - spring.connectedBody.position;
				if (off.magnitude <= spring.maxDistance) continue;
				Vector3 dir = off.normalized;
				body.position = spring.connectedBody.position + dir * spring.maxDistance;
				body.velocity -= dir * Mathf.Max(0f, Vector3.Dot(body.velocity, dir));
			}

			List<Shape> shapes = Shapes();
			List<Shape> statics = shapes.FindAll(s => s.body == null && !s.col.isTrigger);
			foreach (Shape s in shapes)
			{
				float dy;
				if (s.body == null || s.col.isTrigger || !moved.TryGetValue(s.body, out dy) || s.body.velocity.y > 0f) continue;
				// The highest top it came down onto (its centre was above it before the step).
				float top = float.MinValue;
				foreach (Shape o in statics)
				{
					if (!Touch(s.b, o.b) || s_Ignored[s.col.gameObject.layer, o.col.gameObject.layer]) continue;
					float oTop = o.b.max.y;
					if (s.b.center.y - dy >= oTop - Skin) top = Mathf.Max(top, oTop);
				}
				if (top == float.MinValue || s.b.min.y >= top) continue;
				float lift = top - s.b.min.y, above = s.b.min.y - dy - top;
				s.body.transform.position += new Vector3(0f, lift, 0f);
				// In the step it arrives it keeps the speed that just brought it down to the top, as the engine's
				// contact solver does; resting there, its downward speed is stopped.
				s.body.velocity = new Vector3(s.body.velocity.x, above > Skin ? -above / dt : 0f, s.body.velocity.z);
				foreach (Shape t in shapes) if (t.body == s.body) t.b.center += new Vector3(0f, lift, 0f);
			}

			Dictionary<long, Contact> now = new Dictionary<long, Contact>();
			foreach (Shape a in shapes)
			{
				if (a.body == null) continue;
				foreach (Shape b in shapes)
				{
					if (a == b || a.body == b.body || (b.body != null && a.col.GetInstanceID() > b.col.GetInstanceID())) continue;
					if (s_Ignored[a.col.gameObject.layer, b.col.gameObject.layer] || !Touch(a.b, b.b)) continue;
					bool trigger = a.col.isTrigger || b.col.isTrigger;
					if (!trigger && a.body.isKinematic && (b.body == null || b.body.isKinematic)) continue;
					Contact c = new Contact();
					c.a = a; c.b = b; c.trigger = trigger;
					now[Key(a.col, b.col)] = c;
				}
			}

			Dictionary<long, Contact> before = s_Contacts;
			s_Contacts = now;
			foreach (KeyValuePair<long, Contact> p in now)
			{
				Contact old;
				bool stay = before.TryGetValue(p.Key, out old) && old.trigger == p.Value.trigger;
				Report(p.Value, p.Value.trigger ? (stay ? "OnTriggerStay" : "OnTriggerEnter") : (stay ? "OnCollisionStay" : "OnCollisionEnter"));
			}
			// A contact ends when its bounds part; not when an object goes away or is switched off (as in Unity 4).
			foreach (KeyValuePair<long, Contact> p in before)
			{
				Contact c = p.Value;
				if (now.ContainsKey(p.Key) || !Live(c.a.col) || !Live(c.b.col)) continue;
				Report(c, c.trigger ? "OnTriggerExit" : "OnCollisionExit");
			}
		}

		static bool Live(Collider c) { return !c.destroyed && c.enabled && c.gameObject.activeInHierarchy; }

		static long Key(Collider a, Collider b)
		{
			int x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
		}

		static void Report(Contact c, string message)
		{
			// The contact point: the middle of where the two boxes meet.
			Vector3 lo = c.a.b.ClosestPoint(c.b.b.min), hi = c.a.b.ClosestPoint(c.b.b.max);
			Send(c.a, c.b, message, (lo + hi) * 0.5f, c.trigger);
			Send(c.b, c.a, message, (lo + hi) * 0.5f, c.trigger);
		}

		// To the collider's object and to its Rigidbody's object.
		static void Send(Shape to, Shape other, string message, Vector3 point, bool trigger)
		{
			object value = other.col;
			if (!trigger)
			{
				Collision collision = new Collision();
				collision.collider = other.col;
				collision.contacts = new[] { new ContactPoint { point = point } };
				value = collision;
			}
			// Not to an object that an earlier message of this step switched off.
			if (!to.col.destroyed && to.col.gameObject.activeInHierarchy) EngineHost.Send(to.col.gameObject, message, value);
			if (to.body != null && !to.body.destroyed && to.body.gameObject != to.col.gameObject && to.body.gameObject.activeInHierarchy) EngineHost.Send(to.body.gameObject, message, value);
		}

		internal static void Reset() { s_Contacts.Clear(); Array.Clear(s_Ignored, 0, s_Ignored.Length); }

		// ---- queries ----

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray.origin, ray.direction, out hitInfo, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask); }

		// The nearest collider the ray enters within distance (one the ray starts inside is not hit, as in Unity).
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			float best = distance;
			bool any = false;
			foreach (Shape s in Shapes())
			{
				float t;
				if ((layerMask & (1 << s.col.gameObject.layer)) == 0 || !Enter(s.b, origin, dir, out t) || t > best) continue;
				best = t;
				any = true;
				hitInfo = new RaycastHit(s.col, origin + dir * t);
			}
			return any;
		}

		// Where the ray enters the box (slabs), when it starts outside.
		static bool Enter(Bounds b, Vector3 origin, Vector3 dir, out float t)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			Vector3 min = b.min, max = b.max;
			float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z }, o = { origin.x, origin.y, origin.z }, d = { dir.x, dir.y, dir.z };
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) { t = 0f; return false; }
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			t = near;
			return near > 0f && near <= far;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> found = new List<Collider>();
			foreach (Shape s in Shapes())
				if ((s.b.ClosestPoint(position) - position).sqrMagnitude <= radius * radius) found.Add(s.col);
			return found.ToArray();
		}

		// The colliders the capsule (point1-point2, radius) meets as it sweeps along direction for distance: the
		// box round the swept capsule; each hit at the point of its bounds nearest the capsule's start.
		public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float distance, int layermask)
		{
			Vector3 r = new Vector3(radius, radius, radius), end = direction.normalized * distance;
			Bounds swept = new Bounds(point1, Vector3.zero);
			swept.Encapsulate(point2); swept.Encapsulate(point1 + end); swept.Encapsulate(point2 + end);
			swept.Encapsulate(swept.min - r); swept.Encapsulate(swept.max + r);
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Shape s in Shapes())
				if ((layermask & (1 << s.col.gameObject.layer)) != 0 && Touch(swept, s.b)) hits.Add(new RaycastHit(s.col, s.b.ClosestPoint(point1)));
			return hits.ToArray();
		}
	}

	public struct RaycastHit
	{
		Vector3 m_Point;
		Collider m_Collider;

		internal RaycastHit(Collider collider, Vector3 point) { m_Collider = collider; m_Point = point; }

		public Vector3 point { get { return m_Point; } set { m_Point = value; } }
		public Collider collider { get { return m_Collider; } }
		public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
	}

	public struct LayerMask
	{
		// 0-7 are the engine's; the game's project settings named its own from 8 on.
		static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", null, null, null,
			"Player", "Enemy", "Terrain", "MUI", "CameraFollowAdjust" };

		public static int NameToLayer(string layerName) { return Array.IndexOf(s_Names, layerName); }
	}
}
