// Stand-in for UnityEngine.Application (the engine is not rebuilt): scene loads and quitting, carried out by
// EngineHost at the end of the current frame.
namespace UnityEngine
{
	public static class Application
	{
		public static bool isPlaying { get { return true; } }
		public static string dataPath { get { return EngineHost.DataPath; } }

		public static void LoadLevel(string name) { EngineHost.RequestLoad(name, new AsyncOperation()); }
		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			AsyncOperation op = new AsyncOperation();
			EngineHost.RequestLoad(levelName, op);
			return op;
		}
		public static void Quit() { EngineHost.quitRequested = true; }
	}
}
