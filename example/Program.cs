// The host's part of the game (what the Unity player does): loads LoadingScene, runs frames and hands the player's
// input from standard input to the game, one command a line (see README.md). Exits 1 if the game threw.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

static class Program
{
	static readonly Vector2 joystickCentre = new Vector2(Screen.width * 0.2f, Screen.height * 0.2f);
	static bool touching;

	static int Main()
	{
		EngineHost.LoadScene("LoadingScene");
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
			Call(w[1].Substring(0, w[1].LastIndexOf('.')), w[1].Substring(w[1].LastIndexOf('.') + 1), w.Skip(2).ToArray());
			break;
		case "click":
			GameObject go = EngineHost.Objects.FirstOrDefault(g => g.name == w[1] && g.activeInHierarchy);
			if (go == null) Console.WriteLine("host: no active object " + w[1]);
			else go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			EngineHost.Frame();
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
			Console.WriteLine("host: commands are frames N, call Type.Method [args], click Name, key Name, joystick x y, show");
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

	// As a button's On Click list would: the method on the scene's active object of that type.
	static void Call(string typeName, string method, string[] args)
	{
		Type type = TypeByName(typeName);
		if (type == null) { Console.WriteLine("host: no type " + typeName); return; }
		MethodInfo instance = type.GetMethod("Instance", BindingFlags.Static | BindingFlags.Public, Type.EmptyTypes);
		object target = typeof(UnityEngine.Object).IsAssignableFrom(type) ? UnityEngine.Object.FindObjectOfType(type) : instance == null ? null : instance.Invoke(null, null);
		if (target == null) { Console.WriteLine("host: no active " + typeName); return; }
		MethodInfo m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
		if (m == null) { Console.WriteLine("host: no method " + typeName + "." + method + " with " + args.Length + " arguments"); return; }
		ParameterInfo[] ps = m.GetParameters();
		object[] values = new object[args.Length];
		for (int i = 0; i < args.Length; i++)
			values[i] = ps[i].ParameterType.IsEnum ? Enum.Parse(ps[i].ParameterType, args[i]) : Convert.ChangeType(args[i], ps[i].ParameterType);
		try { m.Invoke(target, values); }
		catch (TargetInvocationException e) { EngineHost.Exceptions++; Debug.LogError(e.InnerException); }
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
	}
}
