// Stand-in for UnityEngine.Resources (the engine is not rebuilt): the project's Resources folder sits where the
// game's editor has it, Application.dataPath + "/MAssets/Resources"; <path>.txt there loads as a TextAsset,
// <path>.prefab as a prefab (a GameObject template, not live, that Instantiate copies); an AudioClip,
// Texture, Material or Shader is a blank placeholder named after the path (the art is missing); else null.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = Path.Combine(Application.dataPath, "MAssets", "Resources", path);
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && File.Exists(file + ".txt"))
				return Cached(path + ".txt", path, () => { TextAsset t = new TextAsset(); t.text = File.ReadAllText(file + ".txt"); return t; });
			if (systemTypeInstance.IsAssignableFrom(typeof(GameObject)) && File.Exists(file + ".prefab"))
				return Cached(path + ".prefab", path, () => Builder.BuildPrefab(path, File.ReadAllLines(file + ".prefab"), path + ".prefab"));
			if (typeof(AudioClip).IsAssignableFrom(systemTypeInstance) || typeof(Texture).IsAssignableFrom(systemTypeInstance)
				|| typeof(Material).IsAssignableFrom(systemTypeInstance) || typeof(Shader).IsAssignableFrom(systemTypeInstance))
				return Cached(path + "|" + systemTypeInstance.FullName, path, () => (Object)Activator.CreateInstance(systemTypeInstance, true));
			return null;
		}

		// Unity hands out one asset per path: the first load makes it, later loads get the same.
		static Object Cached(string key, string path, Func<Object> make)
		{
			Object found;
			if (cache.TryGetValue(key, out found)) return found;
			found = make();
			found.name = Path.GetFileName(path);
			return cache[key] = found;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.done = true;
			return op;
		}
	}
}
