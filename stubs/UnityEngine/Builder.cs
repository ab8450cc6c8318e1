// Part of the engine stand-in (the engine is not rebuilt): builds scenes and prefabs from their text form, fills
// the serialized fields the editor would have set, and copies objects for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Builder
	{
		static readonly Assembly stubs = typeof(Object).Assembly;
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		static readonly Dictionary<Assembly, bool> ownAssemblies = new Dictionary<Assembly, bool>();
		static readonly Dictionary<string, List<FieldInfo>> fieldLists = new Dictionary<string, List<FieldInfo>>();
		static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(GameObject), typeof(object) };
		const int MaxDepth = 7;

		// The game's own code: an assembly built against the stand-in (Game, the tests), not the stand-in or the framework.
		static bool Own(Type t) { return Own(t.Assembly); }
		static bool Own(Assembly a)
		{
			bool own;
			if (ownAssemblies.TryGetValue(a, out own)) return own;
			own = false;
			if (a != stubs) foreach (AssemblyName n in a.GetReferencedAssemblies()) own |= n.Name == stubs.GetName().Name;
			return ownAssemblies[a] = own;
		}

		// A component class by name: the game's assembly first, then the stand-in (UnityEngine, then global).
		internal static Type TypeByName(string name)
		{
			Type found;
			if (types.TryGetValue(name, out found)) return found;
			List<Assembly> search = new List<Assembly>();
			try { search.Add(Assembly.Load("Game")); } catch (IOException) { }
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) if (!search.Contains(a) && Own(a)) search.Add(a);
			foreach (Assembly a in search)
				foreach (Type t in a.GetTypes())
					if (found == null && t.Name == name && typeof(Component).IsAssignableFrom(t)) found = t;
			found = found ?? stubs.GetType("UnityEngine." + name) ?? stubs.GetType(name);
			return types[name] = found;
		}

		// Scene (root null: lines at indent 0 are roots) or prefab body (under root). Indent is two spaces a level;
		// "Name: A, B" makes a child of the object one level up with those components; "field = value" and
		// "list -> Method" lines (see SetField, Wire) act on the object one level up once the whole tree is built:
		// the field lines first, then the filling of the fields left null, then the wiring.
		internal static List<GameObject> Build(IEnumerable<string> lines, GameObject root)
		{
			List<GameObject> roots = new List<GameObject>(), built = new List<GameObject>();
			List<KeyValuePair<GameObject, string>> sets = new List<KeyValuePair<GameObject, string>>(), wires = new List<KeyValuePair<GameObject, string>>();
			List<Transform> level = new List<Transform>();
			level.Add(root == null ? null : root.transform);
			if (root != null) built.Add(root);
			foreach (string raw in lines)
			{
				string line = raw.Trim();
				int indent = (raw.Length - raw.TrimStart(' ').Length) / 2;
				if (line.Length == 0) continue;
				if (indent >= level.Count) { Debug.LogError("Too deep an indent: " + raw); continue; }
				Transform up = level[indent];
				int eq = line.IndexOf('='), arrow = line.IndexOf("->"), colon = line.IndexOf(':');
				if (arrow >= 0 && (eq < 0 || arrow < eq)) eq = arrow;
				if (eq >= 0 && (colon < 0 || eq < colon))
				{
					if (up == null) Debug.LogError("A field line needs an object above it: " + raw);
					else (eq == arrow ? wires : sets).Add(new KeyValuePair<GameObject, string>(up.gameObject, line));
					continue;
				}
				GameObject g = new GameObject(colon < 0 ? line : line.Substring(0, colon).Trim());
				if (up != null) g.transform.Attach(up); else roots.Add(g);
				AddComponents(g, colon < 0 ? "" : line.Substring(colon + 1));
				built.Add(g);
				level.RemoveRange(indent + 1, level.Count - indent - 1);
				level.Add(g.transform);
			}
			foreach (KeyValuePair<GameObject, string> kv in sets)
			{
				int eq = kv.Value.IndexOf('=');
				SetField(kv.Key, kv.Value.Substring(0, eq).Trim(), kv.Value.Substring(eq + 1).Trim());
			}
			Fill(built, root != null);
			foreach (KeyValuePair<GameObject, string> kv in wires)
			{
				int arrow = kv.Value.IndexOf("->");
				Wire(kv.Key, kv.Value.Substring(0, arrow).Trim(), kv.Value.Substring(arrow + 2).Trim());
			}
			return roots;
		}

		internal static GameObject BuildPrefab(string path, string[] lines, string cacheKey)
		{
			EngineHost.template++;
			try
			{
				GameObject root = new GameObject(Path.GetFileName(path));
				Resources.cache[cacheKey] = root;
				AddComponents(root, lines.Length > 0 ? lines[0] : "");
				Build(new ArraySegment<string>(lines, Math.Min(1, lines.Length), Math.Max(0, lines.Length - 1)), root);
				return root;
			}
			finally { EngineHost.template--; }
		}

		static void AddComponents(GameObject g, string list)
		{
			foreach (string part in list.Split(','))
			{
				string name = part.Trim();
				if (name.Length == 0) continue;
				Type t = TypeByName(name);
				if (t == null) Debug.LogError("No component class " + name + " for " + g.name);
				else g.AddComponent(t);
			}
		}

		// The component of g (the game's own first) that has a serialized field of that name.
		static Component Holder(GameObject g, string field, out FieldInfo f)
		{
			f = null;
			foreach (Component c in g.comps.OrderBy(x => Own(x.GetType()) ? 0 : 1))
				if ((f = Fields(c.GetType()).Find(x => x.Name == field)) != null) return c;
			return null;
		}

		// "tag = T", "layer = Name", "active = false", "position = x y z" (the local position), a property of the
		// object's collider ("size = x y z", "center = x y z", "radius = r", "height = h", "isTrigger = true") or
		// Rigidbody ("drag = d"), "enabled = false" (the object's first Behaviour); else the serialized field of
		// that name: "./A/B" or "." the object of the same hierarchy by path from its root (or the root), a number,
		// flag or enum name for such a field, else Resources.Load(value); a component type takes the object's component
		// of that type; an array or List gets the value appended.
		static void SetField(GameObject g, string field, string value)
		{
			if (field == "tag") { g.tag = value; return; }
			if (field == "layer") { g.layer = LayerMask.NameToLayer(value); return; }
			if (field == "active") { g.selfActive = value != "false"; return; }
			if (field == "position") { g.transform.localPosition = Vector(value); return; }
			Component shape = g.GetComponent<Collider>();
			PropertyInfo p = shape == null || field == "enabled" ? null : shape.GetType().GetProperty(field);
			if (p == null && field != "enabled" && (shape = g.GetComponent<Rigidbody>()) != null) p = shape.GetType().GetProperty(field);
			if (p != null && p.CanWrite)
			{
				p.SetValue(shape, p.PropertyType == typeof(Vector3) ? Vector(value) : Convert.ChangeType(value, p.PropertyType, CultureInfo.InvariantCulture));
				return;
			}
			FieldInfo f;
			Component c = Holder(g, field, out f);
			if (c == null && field == "enabled" && g.GetComponent<Behaviour>() != null) { g.GetComponent<Behaviour>().enabled = value != "false"; return; }
			if (c != null)
			{
				Type type = f.FieldType, elem = type.IsArray ? type.GetElementType() : IsList(type) ? type.GetGenericArguments()[0] : type;
				bool comp = typeof(Component).IsAssignableFrom(elem);
				object v;
				if (value == "." || value.StartsWith("./"))
				{
					Transform tf = value == "." ? g.transform.root : g.transform.root.Find(value.Substring(2));
					v = tf == null ? null : comp ? (object)tf.GetComponent(elem) : elem == typeof(GameObject) ? tf.gameObject : null;
				}
				else if (elem.IsEnum) v = Enum.Parse(elem, value);
				else if (elem.IsPrimitive) v = Convert.ChangeType(value, elem, CultureInfo.InvariantCulture);
				else
				{
					Object asset = Resources.Load(value, comp ? typeof(GameObject) : elem);
					v = comp && asset != null ? (object)((GameObject)asset).GetComponent(elem) : asset;
				}
				if (v == null) Debug.LogError((value.StartsWith(".") ? value : "Resources/" + value) + " has no " + elem.Name + " for " + g.name + "." + field);
				if (type.IsArray)
				{
					Array old = (Array)f.GetValue(c) ?? Array.CreateInstance(elem, 0), a = Array.CreateInstance(elem, old.Length + 1);
					old.CopyTo(a, 0);
					a.SetValue(v, old.Length);
					f.SetValue(c, a);
				}
				else if (IsList(type))
				{
					if (f.GetValue(c) == null) f.SetValue(c, Activator.CreateInstance(type));
					((IList)f.GetValue(c)).Add(v);
				}
				else f.SetValue(c, v);
				return;
			}
			Debug.LogError("No field " + field + " on " + g.name);
		}

		// "list -> Method" / "field.list -> Method": adds to the EventDelegate list (of g's component that has it, or
		// of the component held in that field) a delegate calling Method, whatever its access, on the nearest
		// component (g, then its ancestors) that has it.
		static void Wire(GameObject g, string list, string method)
		{
			int dot = list.IndexOf('.');
			FieldInfo f;
			Component c = Holder(g, dot < 0 ? list : list.Substring(0, dot), out f);
			if (c != null && dot >= 0)
			{
				c = f.GetValue(c) as Component;
				f = c == null ? null : Fields(c.GetType()).Find(x => x.Name == list.Substring(dot + 1));
			}
			List<EventDelegate> target = f == null ? null : f.GetValue(c) as List<EventDelegate>;
			if (target == null) { Debug.LogError("No EventDelegate list " + list + " on " + g.name); return; }
			for (Transform t = g.transform; t != null; t = t.parent)
				foreach (Component m in t.gameObject.comps)
					for (Type ty = m.GetType(); ty != null; ty = ty.BaseType)
						foreach (MethodInfo mi in ty.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						{
							if (mi.Name != method) continue;
							Delegate d = Delegate.CreateDelegate(typeof(EventDelegate.Callback), m, mi, false);
							if (d == null) continue;
							target.Add(new EventDelegate((EventDelegate.Callback)d));
							return;
						}
			Debug.LogError("No method " + method + "() for " + g.name + "." + list);
		}

		// "x y z"
		static Vector3 Vector(string value)
		{
			float[] v = value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
			return new Vector3(v[0], v[1], v[2]);
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t)
				&& (Own(t) || t.Assembly == stubs) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
		}

		// The instance fields the engine serializes: the game's own types: public or [SerializeField], not
		// [NonSerialized]; the stand-in's types (plain holders): all, the engine base classes' own state excepted.
		static List<FieldInfo> Fields(Type type)
		{
			List<FieldInfo> list;
			if (fieldLists.TryGetValue(type.AssemblyQualifiedName, out list)) return list;
			list = new List<FieldInfo>();
			for (Type t = type; Array.IndexOf(engineBases, t) < 0; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsNotSerialized && (!Own(t) || f.IsPublic || f.IsDefined(typeof(SerializeField), false))) list.Add(f);
			return fieldLists[type.AssemblyQualifiedName] = list;
		}

		// ---- filling the fields left null when a scene or prefab is built ----

		static void Fill(List<GameObject> scope, bool prefab)
		{
			List<Component> queue = new List<Component>();
			foreach (GameObject g in scope) queue.AddRange(g.comps);
			for (int i = 0; i < queue.Count; i++)
			{
				Component c = queue[i];
				if (!Own(c.GetType())) continue;
				foreach (FieldInfo f in Fields(c.GetType()))
				{
					if (f.GetValue(c) != null) continue;
					object v = Blank(f.FieldType, 0) ?? Reference(c, f, scope, queue, prefab);
					if (v != null) f.SetValue(c, v);
				}
			}
		}

		// string "", an empty array or List, a new [Serializable] object (its own fields filled the same way).
		static object Blank(Type t, int depth)
		{
			if (t == typeof(string)) return "";
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (IsList(t)) return Activator.CreateInstance(t);
			if (!IsSerializableClass(t) || depth >= MaxDepth) return null;
			object o = Activator.CreateInstance(t, true);
			foreach (FieldInfo f in Fields(t))
				if (f.GetValue(o) == null) f.SetValue(o, Blank(f.FieldType, depth + 1));
			return o;
		}

		// A game script type: the one in scope (the scene, or the prefab), else (scene) a new child carrying it or
		// (prefab) null; an engine or NGUI component or a GameObject: a new blank child named after the field.
		static object Reference(Component c, FieldInfo f, List<GameObject> scope, List<Component> queue, bool prefab)
		{
			Type t = f.FieldType;
			bool go = t == typeof(GameObject);
			if (!go && !typeof(Component).IsAssignableFrom(t)) return null;
			if (!go && Own(t))
				foreach (GameObject g in scope)
				{
					Component found = g.GetComponent(t);
					if (found != null) return found;
				}
			if (t.IsAbstract || prefab && !go && Own(t)) return null;
			GameObject child = new GameObject(f.Name);
			child.transform.Attach(c.transform);
			scope.Add(child);
			if (go) return child;
			Component added = t == typeof(Transform) ? child.transform : child.AddComponent(t);
			queue.Add(added);
			return added;
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			Component comp = original as Component;
			GameObject src = comp != null ? comp.gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root;
			EngineHost.suspend++;
			try
			{
				root = CopyTree(src, null, map);
				foreach (KeyValuePair<Object, Object> kv in map)
					if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, map, 0);
			}
			finally { EngineHost.suspend--; }
			root.name = src.name + "(Clone)";
			root.transform.position = position ?? src.transform.position;
			root.transform.rotation = rotation ?? src.transform.rotation;
			EngineHost.Refresh(root, true);
			return comp != null ? map[comp] : root;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.name);
			map[src] = g;
			map[src.transform] = g.transform;
			g.tag = src.tag; g.layer = src.layer; g.isStatic = src.isStatic; g.selfActive = src.selfActive;
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			if (parent != null) g.transform.Attach(parent);
			foreach (Component c in src.comps)
			{
				if (c is Transform || c.destroyed) continue;
				Component d = g.AddComponent(c.GetType());
				map[c] = d;
				if (c is Behaviour) ((Behaviour)d).enabled = ((Behaviour)c).enabled;
			}
			foreach (Transform child in src.transform) CopyTree(child.gameObject, g.transform, map);
			return g;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in Fields(from.GetType()))
			{
				object v;
				if (Copy(f.GetValue(from), map, depth, out v)) f.SetValue(to, v);
			}
		}

		// Values copy as they are; references into the copied hierarchy go to the copy's own parts; arrays, Lists
		// and [Serializable] objects are copied by value; anything else the engine does not serialize is left.
		static bool Copy(object value, Dictionary<Object, Object> map, int depth, out object result)
		{
			result = value;
			if (value == null || value is string || value.GetType().IsValueType) return true;
			EventDelegate ed = value as EventDelegate;
			if (ed != null)
			{
				// A callback on a component of the copied hierarchy calls the copy's.
				Object mappedTarget;
				EventDelegate.Callback call = ed.callback;
				if (call != null && call.Target is Object && map.TryGetValue((Object)call.Target, out mappedTarget))
					call = (EventDelegate.Callback)Delegate.CreateDelegate(typeof(EventDelegate.Callback), mappedTarget, call.Method);
				result = new EventDelegate(call) { oneShot = ed.oneShot };
				return true;
			}
			Object o = value as Object;
			if (o != null)
			{
				Object mapped;
				if (map.TryGetValue(o, out mapped)) result = mapped;
				return true;
			}
			Type t = value.GetType();
			if (depth >= MaxDepth) return false;
			if (t.IsArray)
			{
				Array a = (Array)value, b = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { object e; if (Copy(a.GetValue(i), map, depth + 1, out e)) b.SetValue(e, i); }
				result = b;
				return true;
			}
			if (IsList(t))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)value) { object x; list.Add(Copy(e, map, depth + 1, out x) ? x : null); }
				result = list;
				return true;
			}
			if (!IsSerializableClass(t)) return false;
			result = Activator.CreateInstance(t, true);
			CopyFields(value, result, map, depth + 1);
			return true;
		}
	}
}
