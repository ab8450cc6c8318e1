// Stand-in for UnityEngine's immediate-mode GUI, GUITexture, GUISkin and Gizmos (the engine is not rebuilt):
// nothing is drawn; a button answers true once when the host has pressed its text (EngineHost.PressButton);
// they hold what the game sets.
namespace UnityEngine
{
	public static class GUI
	{
		internal static string pressed;	// the text of the button the host has pressed, until a Button answers it

		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		public static void Box(Rect position, string text) { }
		public static bool Button(Rect position, string text)
		{
			if (pressed == null || text != pressed) return false;
			pressed = null;
			return true;
		}
	}

	public static class GUILayout
	{
		public static void Label(string text) { }
	}

	public class GUISkin : Object
	{
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset { get; set; }
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static void DrawSphere(Vector3 center, float radius) { }
	}
}
