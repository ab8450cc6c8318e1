// Stand-in for UnityEngine.Input (the engine is not rebuilt): the keys and the one finger the host sets
// (EngineHost.SetKey / SetTouch) as seen by the current frame; the device lies flat (no acceleration).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { Escape = 27 }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), prev = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
		static Vector2? finger, lastFinger;
		static Touch[] current = new Touch[0];

		public static Vector3 acceleration { get { return Vector3.zero; } }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return released.Contains(key); }
		public static int touchCount { get { return current.Length; } }
		public static Touch GetTouch(int index) { return current[index]; }
		public static Touch[] touches { get { return (Touch[])current.Clone(); } }

		internal static void SetKey(KeyCode key, bool isDown) { if (isDown) down.Add(key); else down.Remove(key); }
		internal static void SetTouch(Vector2? position) { finger = position; }

		// Called at the start of each frame: what changed since the last frame becomes this frame's input.
		internal static void NextFrame()
		{
			pressed.Clear(); released.Clear();
			foreach (KeyCode k in down) if (!prev.Contains(k)) pressed.Add(k);
			foreach (KeyCode k in prev) if (!down.Contains(k)) released.Add(k);
			prev.Clear(); prev.UnionWith(down);
			held.Clear(); held.UnionWith(down);

			if (finger == null && lastFinger == null) current = new Touch[0];
			else
			{
				Touch t = new Touch();
				t.position = finger ?? lastFinger.Value;
				t.phase = lastFinger == null ? TouchPhase.Began : finger == null ? TouchPhase.Ended
					: finger.Value == lastFinger.Value ? TouchPhase.Stationary : TouchPhase.Moved;
				current = new Touch[] { t };
			}
			lastFinger = finger;
		}

		internal static void Reset()
		{
			held.Clear(); down.Clear(); prev.Clear(); pressed.Clear(); released.Clear();
			finger = lastFinger = null;
			current = new Touch[0];
		}
	}
}
