// Stand-in for UnityEngine.Camera (the engine is not rebuilt): nothing is rendered, but points map between
// the world and the screen (Screen.width x Screen.height pixels) through a pinhole camera at the
// transform, looking along its forward.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;

		// The first enabled camera tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.CompareTag("MainCamera")) return c;
				}
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		// Half the view's height at distance z from the camera.
		float HalfHeight(float z) { return z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f); }

		// x, y in pixels from the bottom left; z the distance in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float w = Screen.width, h = Screen.height, half = HalfHeight(p.z);
			return new Vector3((p.x / (half * w / h) + 1f) * w / 2f, (p.y / half + 1f) * h / 2f, p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float w = Screen.width, h = Screen.height, half = HalfHeight(position.z);
			Vector3 p = new Vector3((position.x * 2f / w - 1f) * half * w / h, (position.y * 2f / h - 1f) * half, position.z);
			return transform.position + transform.rotation * p;
		}
	}
}
