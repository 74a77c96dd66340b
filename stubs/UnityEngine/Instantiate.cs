// Stand-in for Unity's object copying (Object.Instantiate): the hierarchy, its components and their serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly object Skip = new object();

		internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
		{
			if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				// An object that is neither a GameObject nor a Component is copied member by
				// member. Lists, arrays and class instances it holds are therefore shared with the
				// original, whereas Unity copies its serialized fields into new instances.
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			EngineLoop.Hold();
			try
			{
				GameObject root = CopyTree(src, map);
				root.name = src.name + "(Clone)";
				Transform rt = root.transform;
				if (pos.HasValue)
				{
					rt.SetParent(parent, false);
					rt.position = pos.Value;
					rt.rotation = rot.Value;
				}
				else if (parent != null && !worldStays) rt.SetParent(parent, false);
				else
				{
					rt.position = src.transform.position;
					rt.rotation = src.transform.rotation;
					rt.localScale = src.transform.lossyScale;
					if (parent != null) rt.SetParent(parent, true);
				}
				foreach (var kv in map)
					if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map, 0);
				return (Object)map[original];
			}
			finally { EngineLoop.Release(); }
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			var g = new GameObject(src.name) { blank = src.blank, tag = src.tag, layer = src.layer };
			g.selfActive = src.selfActive;
			g.transform.CopyLocal(src.transform);
			map[src] = g;
			map[src.transform] = g.transform;
			foreach (Component c in src.components.ToArray())
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = g.Attach(c.GetType());
				map[c] = copy;
				if (copy is Behaviour b) b.enabledFlag = ((Behaviour)c).enabledFlag;
				if (copy is MonoBehaviour mb) EngineLoop.Register(mb);
				if (copy is Behaviour bb) EngineLoop.Refresh(bb);
			}
			foreach (Transform child in src.transform.children.ToArray())
			{
				GameObject cc = CopyTree(child.gameObject, map);
				cc.transform.parentTr = g.transform;
				g.transform.children.Add(cc.transform);
			}
			return g;
		}

		/// <summary>Copies what Unity serializes: for scripts their public and [SerializeField] fields, for built-in components all their state.</summary>
		internal static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
		{
			bool script = src is MonoBehaviour || src is ScriptableObject || !(src is Object);
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(ScriptableObject) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Flags))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (script && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					object v = CopyValue(f.GetValue(src), f.FieldType, map, depth);
					if (v != Skip) f.SetValue(dst, v);
				}
		}

		static object CopyValue(object v, Type ft, Dictionary<object, object> map, int depth)
		{
			if (ft.IsPrimitive || ft.IsEnum || ft == typeof(string) || ft == typeof(decimal)) return v;
			if (typeof(Object).IsAssignableFrom(ft)) return v != null && map.TryGetValue(v, out object m) ? m : v;
			if (ft.IsValueType) return v;
			// A null array, list or serializable-class field stays null in the copy, whereas
			// Unity's serializer turns it into an empty or newly made instance.
			if (v == null) return null;
			if (depth > 7) return Skip;
			if (ft.IsArray && ft.GetArrayRank() == 1)
			{
				Type et = ft.GetElementType();
				var a = (Array)v;
				Array r = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object e = CopyValue(a.GetValue(i), et, map, depth + 1);
					if (e == Skip) return Skip;
					r.SetValue(e, i);
				}
				return r;
			}
			if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type et = ft.GetGenericArguments()[0];
				var r = (IList)Activator.CreateInstance(ft);
				foreach (object o in (IList)v)
				{
					object e = CopyValue(o, et, map, depth + 1);
					if (e == Skip) return Skip;
					r.Add(e);
				}
				return r;
			}
			Type vt = v.GetType();
			if (vt.IsClass && !vt.IsAbstract && vt.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(vt) && !(v is IEnumerable))
			{
				object r = RuntimeHelpers.GetUninitializedObject(vt);
				ConstructorInfo ctor = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (ctor != null) ctor.Invoke(r, null);
				CopyFields(v, r, map, depth + 1);
				return r;
			}
			return Skip;
		}
	}
}
