// Stand-in for the Unity player loop (the engine is not rebuilt): the driver the host and the tests run. It keeps
// the live objects, sends the Unity messages by reflection, runs invokes and coroutines, destroys objects at the
// end of the frame and loads scenes (Builder builds them).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		class Pending { public Object obj; public MonoBehaviour mb; public string method; public float at, rate; }

		public static string DataPath = AppContext.BaseDirectory;
		public static Action<string> Log = Console.WriteLine;
		public static event Action BeforeUpdate;
		public static int Exceptions;	// how many exceptions the game's code has thrown (logged, as Unity does)

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Pending> destroys = new List<Pending>(), invokes = new List<Pending>();
		static readonly List<AsyncOperation> loadOps = new List<AsyncOperation>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static string pendingLoad;
		static bool quit;
		internal static bool quitRequested;
		internal static int suspend, template;

		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

		public static void LoadScene(string name)
		{
			string file = Path.Combine(DataPath, "Scenes", name + ".txt");
			if (!File.Exists(file)) { Debug.LogError("Level '" + name + "' couldn't be loaded: " + file + " not found"); return; }
			foreach (GameObject g in objects.ToArray()) if (!g.destroyed && g.transform.parent == null && !g.keep) DestroyNow(g);
			suspend++;
			List<GameObject> roots;
			try { roots = Builder.Build(File.ReadAllLines(file), null); }
			finally { suspend--; }
			foreach (GameObject g in roots) Refresh(g, true);
		}

		public static void Frame()
		{
			Time.Advance();
			Input.NextFrame();
			StartPending();
			// FixedUpdate and the physics step run at most once per frame here, and not at all
			// when timeScale is 0. Unity runs them as many times as the fixed timestep fits into
			// the elapsed time, which may be zero or several per frame.
			if (Time.timeScale > 0f) { Each("FixedUpdate"); Physics.Step(); }
			if (BeforeUpdate != null) BeforeUpdate();
			StartPending();
			Each("Update");
			RunInvokes();
			Coroutine.RunAll(false);
			Each("LateUpdate");
			// OnGUI runs once per frame here. Unity calls it at least twice per frame, once for
			// the layout event and once for repaint, and again for each input event.
			Each("OnGUI");
			Coroutine.RunAll(true);
			for (List<Pending> due; (due = destroys.FindAll(d => d.at <= Time.time)).Count > 0; )
				foreach (Pending d in due) { destroys.Remove(d); DestroyNow(d.obj); }
			if (pendingLoad != null)
			{
				string name = pendingLoad;
				pendingLoad = null;
				LoadScene(name);
				foreach (AsyncOperation op in loadOps) op.done = true;
				loadOps.Clear();
			}
			if (quitRequested) Quit();
		}

		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

		public static void Quit()
		{
			if (quit) return;
			quit = true;
			foreach (GameObject g in objects.ToArray()) Send(g, "OnApplicationQuit", null);
			if (PlayerPrefs.Loaded) PlayerPrefs.Save();
		}

		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) if (!g.destroyed && g.transform.parent == null) DestroyNow(g);
			objects.Clear(); destroys.Clear(); invokes.Clear(); loadOps.Clear(); Coroutine.all.Clear();
			pendingLoad = null;
			quit = quitRequested = false;
			Exceptions = 0;
			suspend = template = 0;
			Resources.cache.Clear();
			PlayerPrefs.Unload();
			Input.Reset();
			Time.Reset();
			Physics.Reset();
		}

		public static void SetKey(KeyCode key, bool down) { Input.SetKey(key, down); }
		public static void SetTouch(Vector2? position) { Input.SetTouch(position); }

		// Runs a frame in which a GUI.Button of that text answers true once; false if no button took it.
		public static bool PressButton(string text)
		{
			GUI.pressed = text;
			Frame();
			bool taken = GUI.pressed == null;
			GUI.pressed = null;
			return taken;
		}

		// ---- object model ----

		internal static bool Register(GameObject g)
		{
			if (template > 0) return false;
			objects.Add(g);
			return true;
		}

		internal static IEnumerable<Object> Find(Type type)
		{
			foreach (GameObject g in objects.ToArray())
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) yield return g;
				foreach (Component c in g.comps.ToArray()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		// Brings the MonoBehaviours of g (and below it when deep) in line with their object's state: Awake the first
		// time the object is active, OnEnable / OnDisable as they start or stop running; an inactive object's
		// coroutines stop.
		internal static void Refresh(GameObject g, bool deep)
		{
			if (!g.live || suspend > 0 || g.destroyed) return;
			foreach (Component c in g.comps.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				if (g.activeInHierarchy && !mb.awoken) { mb.awoken = true; Message(mb, "Awake"); }
				bool run = g.activeInHierarchy && mb.enabled && !mb.destroyed;
				if (run && !mb.running) { mb.running = true; Message(mb, "OnEnable"); }
				else if (!run && mb.running) { mb.running = false; Message(mb, "OnDisable"); }
				if (!g.activeInHierarchy) Coroutine.Stop(mb, null, null);
			}
			if (deep) foreach (Transform t in g.transform) Refresh(t.gameObject, true);
		}

		internal static void DestroyLater(Object obj, float t)
		{
			Pending p = new Pending();
			p.obj = obj; p.at = Time.time + t;
			destroys.Add(p);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject g = obj as GameObject;
			if (g != null)
			{
				foreach (Transform child in g.transform) DestroyNow(child.gameObject);
				foreach (Component c in g.comps.ToArray()) if (!(c is Transform)) DestroyNow(c);
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				objects.Remove(g);
				g.transform.destroyed = true;
			}
			else if (obj is Transform) { Debug.LogError("Can't destroy Transform component of '" + obj.name + "'."); return; }
			MonoBehaviour mb = obj as MonoBehaviour;
			if (mb != null)
			{
				if (mb.running) { mb.running = false; Message(mb, "OnDisable"); }
				if (mb.awoken) Message(mb, "OnDestroy");
				invokes.RemoveAll(i => (object)i.mb == mb);
			}
			obj.destroyed = true;
			if (obj is Component && g == null) ((Component)obj).gameObject.comps.Remove((Component)obj);
		}

		internal static void RequestLoad(string name, AsyncOperation op)
		{
			pendingLoad = name;
			loadOps.Add(op);
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			return Builder.Clone(original, position, rotation);
		}

		internal static Type TypeByName(string name) { return Builder.TypeByName(name); }

		// ---- messages ----

		static MethodInfo Method(Type type, string name)
		{
			Dictionary<string, MethodInfo> known;
			if (!methods.TryGetValue(type, out known)) methods[type] = known = new Dictionary<string, MethodInfo>();
			MethodInfo found;
			if (known.TryGetValue(name, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) { found = m; break; }
			return known[name] = found;
		}

		// Calls the method of that name on the behaviour (with value when it takes one argument); an exception is
		// logged, as Unity does. raw: return what it returns; else an IEnumerator it returns runs as a coroutine.
		internal static object Call(MonoBehaviour mb, string name, object value, bool raw)
		{
			MethodInfo m = Method(mb.GetType(), name);
			if (m == null) return null;
			try
			{
				object result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new object[] { value });
				if (!raw && result is IEnumerator) return mb.StartCoroutine((IEnumerator)result);
				return result;
			}
			catch (TargetInvocationException e) { Exceptions++; Debug.LogError(e.InnerException); }
			catch (ArgumentException e) { Exceptions++; Debug.LogError(e); }
			return null;
		}

		static void Message(MonoBehaviour mb, string name) { Call(mb, name, null, false); }

		internal static bool Send(GameObject g, string name, object value)
		{
			bool any = false;
			foreach (Component c in g.comps.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed || Method(mb.GetType(), name) == null) continue;
				any = true;
				Call(mb, name, value, false);
			}
			return any;
		}

		static IEnumerable<MonoBehaviour> Running()
		{
			foreach (GameObject g in objects.ToArray())
				foreach (Component c in g.comps.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.running && !mb.destroyed) yield return mb;
				}
		}

		// Start for each running behaviour not started yet, again for those the Starts create.
		static void StartPending()
		{
			for (bool any = true; any; )
			{
				any = false;
				foreach (MonoBehaviour mb in Running())
					if (!mb.started && mb.running) { mb.started = any = true; Message(mb, "Start"); }
			}
		}

		static void Each(string name)
		{
			foreach (MonoBehaviour mb in Running())
				if (mb.started && mb.running && Method(mb.GetType(), name) != null) Message(mb, name);
		}

		// ---- invokes ----

		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate)
		{
			Pending p = new Pending();
			p.mb = mb; p.method = method; p.at = Time.time + time; p.rate = rate;
			invokes.Add(p);
		}

		internal static void CancelInvoke(MonoBehaviour mb, string method)
		{
			invokes.RemoveAll(i => i.mb == (object)mb && (method == null || i.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour mb, string method)
		{
			return invokes.Exists(i => i.mb == (object)mb && (method == null || i.method == method));
		}

		static void RunInvokes()
		{
			foreach (Pending p in invokes.ToArray())
			{
				if (p.at > Time.time || !invokes.Contains(p)) continue;
				if (p.rate > 0f) p.at += p.rate; else invokes.Remove(p);
				Call(p.mb, p.method, null, false);
			}
		}
	}
}
