// The host's part of the game (what the Unity player does): loads LoadingScene (or the scene named by its argument),
// runs frames and hands the player's input from standard input to the game, one command a line (see README.md).
// Exits 1 if the game threw.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

static class Program
{
	static readonly Vector2 joystickCentre = new Vector2(Screen.width * 0.2f, Screen.height * 0.2f);
	static bool touching;

	static int Main(string[] args)
	{
		EngineHost.LoadScene(args.Length > 0 ? args[0] : "LoadingScene");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			try { Run(w); }
			catch (Exception e) { Console.WriteLine("host: " + e.Message); }
		}
		EngineHost.Quit();
		return EngineHost.Exceptions > 0 ? 1 : 0;
	}

	static void Run(string[] w)
	{
		switch (w[0])
		{
		case "frames":
			EngineHost.Frames(int.Parse(w[1]));
			break;
		case "call":
			int n;
			string typeName = Nth(w[1].Substring(0, w[1].LastIndexOf('.')), out n);
			Call(typeName, n, w[1].Substring(w[1].LastIndexOf('.') + 1), w.Skip(2).ToArray());
			break;
		case "click":
			string name = Nth(string.Join(" ", w.Skip(1)), out n);
			GameObject go = EngineHost.Objects.Where(g => g.name == name && g.activeInHierarchy).OrderBy(g => g.GetComponent<UIButton>() == null).ElementAtOrDefault(n - 1);
			if (go != null) { go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver); EngineHost.Frame(); }
			else if (!EngineHost.PressButton(name)) Console.WriteLine("host: no active object or GUI button " + name);
			break;
		case "goto":
			GoTo(string.Join(" ", w.Skip(1)));
			break;
		case "key":
			KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1], true);
			EngineHost.SetKey(key, true);
			EngineHost.Frame();
			EngineHost.SetKey(key, false);
			EngineHost.Frame();
			break;
		case "joystick":
			Vector2 axis = new Vector2(float.Parse(w[1]), float.Parse(w[2]));
			if (axis == Vector2.zero) { EngineHost.SetTouch(null); touching = false; break; }
			if (!touching) { EngineHost.SetTouch(joystickCentre); EngineHost.Frame(); touching = true; }
			EngineHost.SetTouch(joystickCentre + axis * 100f);
			break;
		case "show":
			Show();
			break;
		default:
			Console.WriteLine("host: commands are frames N, call Type[#N].Method [args], click Name[#N], key Name, joystick x y, goto Name, show");
			break;
		}
	}

	static Type TypeByName(string name)
	{
		foreach (Assembly a in new[] { typeof(GameInstance).Assembly, typeof(UILabel).Assembly })
		{
			Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
			if (t != null) return t;
		}
		return null;
	}

	// "Name#N": Name and N; plain "Name": Name and 1.
	static string Nth(string name, out int n)
	{
		int hash = name.LastIndexOf('#');
		n = hash < 0 ? 1 : int.Parse(name.Substring(hash + 1));
		return hash < 0 ? name : name.Substring(0, hash);
	}

	// As a button's On Click list would: the method on the scene's n-th active object of that type (in show's order).
	static void Call(string typeName, int n, string method, string[] args)
	{
		Type type = TypeByName(typeName);
		if (type == null) { Console.WriteLine("host: no type " + typeName); return; }
		MethodInfo instance = type.GetMethod("Instance", BindingFlags.Static | BindingFlags.Public, Type.EmptyTypes);
		object target = typeof(UnityEngine.Object).IsAssignableFrom(type) ? UnityEngine.Object.FindObjectsOfType(type).ElementAtOrDefault(n - 1) : instance == null || n != 1 ? null : instance.Invoke(null, null);
		if (target == null) { Console.WriteLine("host: no active " + typeName + (n == 1 ? "" : " #" + n)); return; }
		MethodInfo m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
		if (m == null) { Console.WriteLine("host: no method " + typeName + "." + method + " with " + args.Length + " arguments"); return; }
		ParameterInfo[] ps = m.GetParameters();
		object[] values = new object[args.Length];
		for (int i = 0; i < args.Length; i++)
		{
			Type p = ps[i].ParameterType;
			values[i] = p.IsEnum ? Enum.Parse(p, args[i]) : p == typeof(Vector2) || p == typeof(Vector3) ? Vector(args[i], p) : Convert.ChangeType(args[i], p);
		}
		try { m.Invoke(target, values); }
		catch (TargetInvocationException e) { EngineHost.Exceptions++; Debug.LogError(e.InnerException); }
		EngineHost.Frame();
	}

	// "x,y" or "x,y,z" as a Vector2 (a drag's delta) or a Vector3.
	static object Vector(string arg, Type type)
	{
		float[] f = arg.Split(',').Select(float.Parse).ToArray();
		return type == typeof(Vector2) ? (object)new Vector2(f[0], f[1]) : new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0f);
	}

	// The player's bull, as the game finds it (GameData.BullPlayerName): BullPlayerController in play, the racing
	// bull in the race.
	static GameObject Bull()
	{
		return GameObject.Find(GameData.BullPlayerName);
	}

	// The bounds of the thing's solid colliders, where it has some (a knocked-down alien's body, not its capsule, which
	// is then a trigger), else of all of them.
	static Bounds BoundsOf(GameObject g)
	{
		Bounds b = new Bounds(g.transform.position, Vector3.zero);
		bool any = false;
		Collider[] all = g.GetComponentsInChildren<Collider>(), solid = all.Where(c => c.enabled && !c.isTrigger).ToArray();
		foreach (Collider c in solid.Length > 0 ? solid : all)
		{
			if (!any) b = c.bounds; else { b.Encapsulate(c.bounds.min); b.Encapsulate(c.bounds.max); }
			any = true;
		}
		return b;
	}

	// Walks the bull up to the active object of that name: just before its collider bounds, facing it (so a kick
	// lands), at the bull's height, a little inside so that the bounds touch.
	static void GoTo(string name)
	{
		GameObject bull = Bull(), go = EngineHost.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		if (bull == null) { Console.WriteLine("host: no bull"); return; }
		if (go == null) { Console.WriteLine("host: no active object " + name); return; }
		Bounds to = BoundsOf(go), from = BoundsOf(bull);
		Vector3 forward = bull.transform.forward, reach = to.extents + from.extents;
		forward.y = 0f;
		forward.Normalize();
		Vector3 centre = to.center - forward * (reach.x * Mathf.Abs(forward.x) + reach.z * Mathf.Abs(forward.z) - 0.05f);
		centre.y = from.center.y;
		bull.transform.position += centre - from.center;
		EngineHost.Frame();
	}

	static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	// The screen: each active label with its text, and the panels that are open.
	static void Show()
	{
		foreach (GameObject g in EngineHost.Objects)
		{
			if (!g.activeInHierarchy) continue;
			UILabel label = g.GetComponent<UILabel>();
			if (label != null && label.enabled && !string.IsNullOrEmpty(label.text)) Console.WriteLine("  label " + PathOf(g.transform) + " = " + label.text);
		}
		foreach (GameObject g in EngineHost.Objects)
			if (g.activeInHierarchy && g.GetComponents<MonoBehaviour>().Any(c => c is IPanel || c.GetType().Name.EndsWith("Panel") || c.GetType().Name.EndsWith("PanelManager")))
				Console.WriteLine("  panel " + PathOf(g.transform));
		GameObject bull = Bull();
		if (bull != null) Console.WriteLine("  bull " + bull.transform.position);
	}
}
