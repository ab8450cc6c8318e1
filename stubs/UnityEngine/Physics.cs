// Stand-in for UnityEngine.Physics, RaycastHit and LayerMask (the engine is not rebuilt). There is no
// physics world: every query finds nothing. Layers are the engine's built-in ones plus the game's own.
using System;

namespace UnityEngine
{
	public static class Physics
	{
		static Vector3 s_Gravity = new Vector3(0f, -9.81f, 0f);
		public static Vector3 gravity { get { return s_Gravity; } set { s_Gravity = value; } }

		// Which layer pairs do not collide; kept for when contacts are reported.
		static readonly bool[,] s_Ignored = new bool[32, 32];
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { s_Ignored[layer1, layer2] = s_Ignored[layer2, layer1] = ignore; }

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { hitInfo = new RaycastHit(); return false; }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = new RaycastHit(); return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = new RaycastHit(); return false; }

		public static Collider[] OverlapSphere(Vector3 position, float radius) { return new Collider[0]; }
		public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float distance, int layermask) { return new RaycastHit[0]; }
	}

	public struct RaycastHit
	{
		Vector3 m_Point;
		Collider m_Collider;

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
