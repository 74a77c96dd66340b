// Stand-in for UnityEngine.Object: the live object list, Unity's "destroyed equals null", Instantiate, Destroy, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal static readonly List<Object> live = new List<Object>();
		static int nextId;

		internal bool destroyed;
		internal bool persistent;
		int id;
		string objName = "";

		public Object() { id = ++nextId; lock (live) live.Add(this); }

		public virtual string name { get { return objName; } set { objName = value; } }
				public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override int GetHashCode() { return id; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

		internal static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = !Alive(a), bn = !Alive(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		// ---- destroy ----
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (!Alive(obj)) return;
			EngineLoop.ScheduleDestroy(obj, t);
		}
		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		/// <summary>
		/// allowDestroyingAssets is ignored and anything alive is destroyed, whereas Unity refuses
		/// to destroy an asset unless it is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { if (Alive(obj)) obj.DestroyNow(); }

		internal virtual void DestroyNow() { destroyed = true; }

		public static void DontDestroyOnLoad(Object target)
		{
			if (!Alive(target)) return;
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// For a child object its root is marked here, whereas Unity applies DontDestroyOnLoad
			// only to root GameObjects and logs a warning for others.
			if (go != null) go.transform.root.gameObject.persistent = true;
			else target.persistent = true;
		}

		// ---- find ----
		internal static List<Object> Snapshot() { lock (live) return new List<Object>(live); }
		static bool Findable(Object o)
		{
			if (o.destroyed) return false;
			if (o is GameObject g) return g.activeInHierarchy;
			if (o is Component c) return c.gameObject != null && c.gameObject.activeInHierarchy;
			return true;
		}
		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Snapshot()) if (type.IsInstanceOfType(o) && Findable(o)) return o;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type) { return FindObjectsOfType(type, false); }
		public static Object[] FindObjectsOfType(Type type, bool includeInactive)
		{
			var r = new List<Object>();
			foreach (Object o in Snapshot()) if (type.IsInstanceOfType(o) && (includeInactive ? !o.destroyed : Findable(o))) r.Add(o);
			return r.ToArray();
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }

		// ---- instantiate ----
		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, false, null, null); }
		public static Object Instantiate(Object original, Transform parent) { return Cloner.Clone(original, parent, false, null, null); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Cloner.Clone(original, parent, instantiateInWorldSpace, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, null, true, position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Cloner.Clone(original, parent, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

		internal Object ShallowCopy()
		{
			var copy = (Object)MemberwiseClone();
			copy.id = ++nextId;
			copy.destroyed = false;
			copy.persistent = false;
			lock (live) live.Add(copy);
			return copy;
		}
	}
}
