// Stand-in for UnityEngine.Screen (the engine is not rebuilt): a landscape screen of the game's 800 x 480 design size.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 800; } }
		public static int height { get { return 480; } }
	}
}
