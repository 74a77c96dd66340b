// Stand-in for UnityEngine.Resources: text assets read from <build output>/Resources, blank placeholders for art, sound and prefabs.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.FullName + ":" + path;
			if (cache.TryGetValue(key, out Object hit) && Object.Alive(hit)) return hit;
			string file = FindFile(path);
			string name = Path.GetFileName(path.TrimEnd('/'));
			Type type = systemTypeInstance == typeof(Object) ? UntypedArt(path) : systemTypeInstance;
			Object r;
			// Unlike Unity, which returns null for a missing asset, every request except TextAsset
			// gets a blank named placeholder here, even with no file behind it.
			if (file != null && type.IsAssignableFrom(typeof(TextAsset))) r = new TextAsset(file, name);
			else if (type == typeof(TextAsset)) r = null;
			else r = Placeholder(type, name);
			if (r is GameObject prefab) EngineLoop.PrefabMade?.Invoke(path, prefab);
			if (r != null) cache[key] = r;
			return r;
		}

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static T[] LoadAll<T>(string path) where T : Object { return Array.ConvertAll(LoadAll(path, typeof(T)), o => (T)o); }
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			var r = new List<Object>();
			string dir = Path.Combine(Root, path.Trim('/'));
			if (Directory.Exists(dir))
				foreach (string f in Directory.GetFiles(dir))
				{
					Object o = Load(Path.Combine(path.Trim('/'), Path.GetFileNameWithoutExtension(f)), systemTypeInstance);
					if (o != null) r.Add(o);
				}
			return r.ToArray();
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (var kv in new List<KeyValuePair<string, Object>>(cache))
				if (ReferenceEquals(kv.Value, assetToUnload)) cache.Remove(kv.Key);
		}
		public static AsyncOperation UnloadUnusedAssets()
		{
			// Nothing is unloaded, and the operation comes back already finished, unlike Unity's
			// asynchronous unload.
			var op = new AsyncOperation();
			op.Finish();
			return op;
		}

		static string FindFile(string path)
		{
			string full = Path.Combine(Root, path.TrimEnd('/'));
			string dir = Path.GetDirectoryName(full), stem = Path.GetFileName(full);
			if (!Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir, stem + ".*"))
				if (Path.GetFileNameWithoutExtension(f) == stem) return f;
			return null;
		}

		/// <summary>What an untyped load finds: the text tables, the eye textures, audio, and prefabs otherwise.</summary>
		static Type UntypedArt(string path)
		{
			if (path.StartsWith("TextFiles/")) return typeof(TextAsset);
			if (path.StartsWith("eyes/")) return typeof(Texture2D);
			if (path.StartsWith("audio/")) return typeof(AudioClip);
			return typeof(GameObject);
		}

		/// <summary>A blank stand-in for an asset of the given type, named after it.</summary>
		internal static Object Placeholder(Type type, string name)
		{
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				var go = new GameObject(name) { asset = true, blank = true };
				return type == typeof(GameObject) ? go : go.GetComponent(type);
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type)) { ScriptableObject so = ScriptableObject.CreateInstance(type); so.name = name; return so; }
			if (type == typeof(Texture)) type = typeof(Texture2D);
			if (type.IsAbstract) return null;
			var o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}
	}
}
