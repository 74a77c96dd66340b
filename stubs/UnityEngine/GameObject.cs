// Stand-in for UnityEngine.GameObject: components, activation, tags, messages, lookups by name and tag.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool selfActive = true;
		internal bool asset;    // a prefab placeholder: never active in a scene
		internal bool dying;
		/// <summary>A blank stand-in (scene or prefab): GetComponent adds a blank component of a type it lacks.</summary>
		public bool blank;
		Transform tr;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) { this.name = name; tr = (Transform)Attach(typeof(Transform)); }
		public GameObject(string name, params Type[] components) : this(name) { foreach (Type t in components) AddComponent(t); }

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted as a tag here, whereas Unity throws a UnityException when the tag
		/// is not defined in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any integer is kept here, whereas Unity accepts only layers 0 to 31 and logs an error
		/// for others.
		/// </summary>
		public int layer { get; set; }

		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || asset || !selfActive) return false;
				Transform p = tr.parentTr;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}
		public void SetActive(bool value)
		{
			if (selfActive == value || destroyed) return;
			selfActive = value;
			EngineLoop.RefreshTree(this);
		}

		// ---- components ----
		[ThreadStatic] internal static GameObject constructing;
		internal Component Attach(Type type)
		{
			GameObject prev = constructing;
			constructing = this;
			Component c;
			try { c = (Component)Activator.CreateInstance(type, true); }
			finally { constructing = prev; }
			c.go = this;
			components.Add(c);
			return c;
		}
		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return tr;
			Component c = Attach(componentType);
			if (c is MonoBehaviour mb) EngineLoop.Register(mb);
			if (c is Behaviour b) EngineLoop.Refresh(b);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal Component Find(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(Type type)
		{
			Component c = Find(type);
			if (c != null || !blank || destroyed || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return c;
			EngineLoop.Hold();
			try
			{
				c = AddComponent(type);
				EngineLoop.BlankComponentAdded?.Invoke(c);
			}
			finally { EngineLoop.Release(); }
			return c;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (!c.destroyed && c.GetType().Name == type) return c;
			return null;
		}
		public Component[] GetComponents(Type type)
		{
			var r = new List<Component>();
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) r.Add(c);
			return r.ToArray();
		}
		public T[] GetComponents<T>() { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c); }

		internal void Collect(Type type, bool includeInactive, List<Component> into, bool firstOnly)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) { into.Add(c); if (firstOnly) return; }
			foreach (Transform child in tr.children.ToArray())
			{
				child.gameObject.Collect(type, includeInactive, into, firstOnly);
				if (firstOnly && into.Count > 0) return;
			}
		}
		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			var r = new List<Component>();
			Collect(type, includeInactive, r, true);
			// A blank stand-in whose children hold none answers as GetComponent does (its scene would give it one).
			if (r.Count == 0 && blank && (includeInactive || activeInHierarchy)) return GetComponent(type);
			return r.Count > 0 ? r[0] : null;
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			var r = new List<Component>();
			Collect(type, includeInactive, r, false);
			return r.ToArray();
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c); }
		public Component GetComponentInParent(Type type)
		{
			for (Transform t = tr; t != null; t = t.parentTr)
			{
				if (!t.gameObject.activeInHierarchy) continue;
				Component c = t.gameObject.Find(type);
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			var r = new List<T>();
			for (Transform t = tr; t != null; t = t.parentTr)
				if (includeInactive || t.gameObject.activeInHierarchy)
					foreach (Component c in t.gameObject.GetComponents(typeof(T))) r.Add((T)(object)c);
			return r.ToArray();
		}

		// ---- messages ----
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			// Delivery here ignores whether the object is active, whereas Unity sends no message
			// to an inactive object.
			if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			if (!Broadcast(methodName, parameter) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		bool Broadcast(string methodName, object parameter)
		{
			bool any = Deliver(methodName, parameter);
			foreach (Transform c in tr.children.ToArray())
				if (c.gameObject.activeInHierarchy) any |= c.gameObject.Broadcast(methodName, parameter);
			return any;
		}
		internal bool Deliver(string methodName, object value)
		{
			bool any = false;
			foreach (Component c in components.ToArray())
			{
				if (c.destroyed || !(c is MonoBehaviour mb)) continue;
				MethodInfo m = Reflect.Message(c.GetType(), methodName, value);
				if (m == null) continue;
				any = true;
				object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
				EngineLoop.Guard(() =>
				{
					object r = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
					if (r is System.Collections.IEnumerator e) mb.StartCoroutine(e);
				});
			}
			return any;
		}

		// ---- static lookups ----
		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string rootName = slash < 0 ? path : path.Substring(0, slash);
				foreach (Object o in Snapshot())
					if (o is GameObject g && g.activeInHierarchy && g.tr.parentTr == null && g.name == rootName)
					{
						if (slash < 0) return g;
						Transform t = g.tr.Find(path.Substring(slash + 1));
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			foreach (Object o in Snapshot()) if (o is GameObject g && g.activeInHierarchy && g.name == name) return g;
			return null;
		}

		internal override void DestroyNow() { EngineLoop.DestroyGameObject(this); }
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
