// Stand-in for UnityEngine.GameObject (the engine is not rebuilt): an object of the scene holding a Transform
// and components, with the Unity 4 activation API (active, SetActiveRecursively) the game uses.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool selfActive = true, keep, live;
		Transform tf;

		/// <summary>
		/// A plain field that takes any string, while Unity's tag setter throws for a tag that is
		/// not defined in the project.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		public bool isStatic;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			live = EngineHost.Register(this);
			tf = (Transform)AddComponent(typeof(Transform));
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return tf; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy
		{
			get { return selfActive && (tf.parent == null || tf.parent.gameObject.activeInHierarchy); }
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value)
		{
			if (selfActive == value) return;
			selfActive = value;
			EngineHost.Refresh(this, true);
		}
		public void SetActiveRecursively(bool state)
		{
			SetSelfDeep(state);
			EngineHost.Refresh(this, true);
		}
		void SetSelfDeep(bool state) { selfActive = state; foreach (Transform c in tf) c.gameObject.SetSelfDeep(state); }

		/// <summary>
		/// Any Component type is created and added here, a second Transform included. Unity refuses
		/// a second Transform and returns null.
		/// </summary>
		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType);
			c.go = this;
			comps.Add(c);
			EngineHost.Refresh(this, false);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		/// <summary>
		/// If TypeByName returns null, Activator.CreateInstance throws ArgumentNullException. Unity
		/// instead logs an error and returns null for an unknown class name.
		/// </summary>
		public Component AddComponent(string className) { return AddComponent(EngineHost.TypeByName(className)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in comps) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string type) { Type t = EngineHost.TypeByName(type); return t == null ? null : GetComponent(t); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component[] GetComponents(Type type) { return Collect(type, false, true).ToArray(); }
		public T[] GetComponents<T>() { return Cast<T>(Collect(typeof(T), false, true)); }
		public Component GetComponentInChildren(Type type)
		{
			List<Component> all = Collect(type, true, false);
			return all.Count > 0 ? all[0] : null;
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return Collect(type, true, includeInactive).ToArray(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(Collect(typeof(T), true, includeInactive)); }

		List<Component> Collect(Type type, bool deep, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			Collect(type, deep, includeInactive, found);
			return found;
		}
		void Collect(Type type, bool deep, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in comps) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			if (deep) foreach (Transform child in tf) child.gameObject.Collect(type, true, includeInactive, found);
		}
		static T[] Cast<T>(List<Component> list)
		{
			T[] result = new T[list.Count];
			for (int i = 0; i < result.Length; i++) result[i] = (T)(object)list[i];
			return result;
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			// The message is sent even when this object is inactive, while Unity sends no messages
			// to inactive objects.
			if (!EngineHost.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			for (Transform t = tf; t != null; t = t.parent) any |= EngineHost.Send(t.gameObject, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object value) { BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Broadcast(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		bool Broadcast(string methodName, object value)
		{
			if (!activeInHierarchy) return false;
			bool any = EngineHost.Send(this, methodName, value);
			foreach (Transform child in tf) any |= child.gameObject.Broadcast(methodName, value);
			return any;
		}

		// "a/b/c": the object a (a root when the path starts with '/'), then its descendants b/c; only active ones.
		public static GameObject Find(string name)
		{
			string[] path = name.TrimStart('/').Split(new char[] { '/' }, 2);
			foreach (GameObject g in EngineHost.Objects)
			{
				if (g.name != path[0] || !g.activeInHierarchy || (name.StartsWith("/") && g.tf.parent != null)) continue;
				Transform t = path.Length > 1 ? g.tf.Find(path[1]) : g.tf;
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that is not defined gives null here, unlike Unity, which throws.
			foreach (GameObject g in EngineHost.Objects) if (g.activeInHierarchy && g.tag == tag) return g;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject g in EngineHost.Objects) if (g.activeInHierarchy && g.tag == tag) found.Add(g);
			return found.ToArray();
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject g = new GameObject(type.ToString());
			g.AddComponent<Renderer>();
			// Every primitive gets a BoxCollider and a bare Renderer here. In Unity a sphere gets
			// a SphereCollider and a capsule a CapsuleCollider, and each primitive also gets a
			// MeshFilter.
			g.AddComponent<BoxCollider>();
			return g;
		}

		// Unity 4 shortcut properties.
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
	}
}
