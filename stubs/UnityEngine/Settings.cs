// Stand-in for UnityEngine.SystemInfo, QualitySettings and PrimitiveType (the engine is not rebuilt).
using System;

namespace UnityEngine
{
	public static class SystemInfo
	{
		// The machine's memory in megabytes.
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
		// Nothing is rendered: there is no graphics device, so no graphics memory.
		public static int graphicsMemorySize { get { return 0; } }
	}

	public static class QualitySettings
	{
		static int level;

		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
	}

	public enum PrimitiveType { Cube = 3 }
}
