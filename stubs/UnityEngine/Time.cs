// Stand-in for UnityEngine.Time (the engine is not rebuilt): each frame is a fixed step of 1/30 s scaled by
// timeScale; realtimeSinceStartup advances by the unscaled step. Nothing sleeps.
namespace UnityEngine
{
	public static class Time
	{
		internal const float Step = 1f / 30f;
		static float scale = 1f;
		static double now, real;

		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get { return Step * scale; } }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get { return scale; } set { scale = value; } }

		internal static void Advance()
		{
			frameCount++;
			deltaTime = Step * scale;
			now += deltaTime;
			real += 1.0 / 30.0;
			time = (float)now;
			realtimeSinceStartup = (float)real;
		}
		internal static void Reset() { scale = 1f; now = real = 0.0; deltaTime = time = realtimeSinceStartup = 0f; frameCount = 0; }
	}
}
