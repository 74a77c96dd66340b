// The scene stand-in: builds the objects each scene holds (the screen root that Top.Flow finds) and
// fills their serialized fields with blank objects, as Unity fills them from scene data (shared/DESIGN.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class SceneLoader
{
	// Scene index -> the root Top.Flow finds there (LoadingScreen loads the credits, screen 5, as scene 4).
	static readonly Type[] sceneRoots = { typeof(TitleScreen), typeof(FlowMainMenu), typeof(FlowDatingAgency), typeof(FlowDate), typeof(GameCompleteScreen) };
	// Arrays get this many blank elements: the largest constant index the game uses on a scene array is 20
	// (CreateCharacterFlow's continue sounds).
	const int ArrayLength = 21;
	static readonly Assembly game = typeof(Top).Assembly;
	static int depth;
	// The shared instances made so far (inactive ones are not found by FindObjectsOfType).
	static readonly Dictionary<Type, Component> made = new Dictionary<Type, Component>();

	public static void Install()
	{
		EngineLoop.LoadSceneIndex = LoadScene;
		EngineLoop.LoadSceneName = LoadScene;
		EngineLoop.BlankComponentAdded = c => { if (c.GetType().Assembly == game) Fill(c, c.transform); };
	}

	public static void LoadScene(int index)
	{
		if (index < 0 || index >= sceneRoots.Length) { Debug.LogError("No scene " + index); return; }
		LoadScene(sceneRoots[index].Name, index);
	}

	public static void LoadScene(string name) { LoadScene(name, -1); }

	/// <summary>Builds a scene whose root is the named game type ("Empty" holds nothing); the first scene also holds Top.</summary>
	public static MonoBehaviour LoadScene(string name, int index)
	{
		if (name == "Empty") return null;
		Type rootType = game.GetType(name);
		if (rootType == null || !typeof(MonoBehaviour).IsAssignableFrom(rootType)) { Debug.LogError("Scene '" + name + "' couldn't be loaded: no such root type."); return null; }
		EngineLoop.Hold();
		made.Clear();
		try
		{
			// Top and the online singletons that nothing references but their own Instance.
			if (index == 0 && Live(typeof(Top)) == null)
			{
				var top = new GameObject("Top", typeof(Top), typeof(PlayerStatsDB), typeof(OnlineHighScores)) { blank = true }.GetComponent<Top>();
				Fill(top, top.transform);
			}
			var root = new GameObject(name, rootType, typeof(UIRoot)) { blank = true };
			// A test scene's root sits under a UI root and its camera, as NGUI lays scenes out (CharacterBody
			// scales its sprites' great-grandparent).
			if (index < 0) root.transform.SetParent(Child("Camera", Child("UI Root", null).transform).transform, false);
			var screen = (MonoBehaviour)root.GetComponent(rootType);
			Fill(screen, root.transform);
			// The first scene's Initialize finds or makes Top; the game-complete scene also shows the credits
			// (stage 5), so no later scene sets the stage.
			if (index == 0)
			{
				var init = new GameObject("Initialize") { blank = true }.AddComponent<Initialize>();
				Fill(init, init.transform);
			}
			return screen;
		}
		finally { EngineLoop.Release(); }
	}

	static Object Live(Type t)
	{
		foreach (Object o in Object.FindObjectsOfType(t)) if (o.GetType() == t) return o;
		return null;
	}

	/// <summary>Fills every null serialized field of a game object with a blank one of the field's type.</summary>
	static void Fill(object target, Transform parent)
	{
		for (Type t = target.GetType(); t != null && t.Assembly == game; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
				object v = f.GetValue(target);
				if (v != null && !(v is Object o && !o)) continue;
				object blank = OwnObjectPart(target, f, parent) ?? Blank(f.FieldType, parent, f.Name);
				if (blank != null) f.SetValue(target, blank);
			}
	}

	static object Blank(Type type, Transform parent, string name)
	{
		if (type == typeof(string)) return "";
		if (type.IsArray && type.GetArrayRank() == 1)
		{
			Type e = type.GetElementType();
			// An array of a type no blank can be made of (abstract, interface) holds nothing.
			Array a = Array.CreateInstance(e, e.IsAbstract || e.IsInterface ? 0 : ArrayLength);
			if (!e.IsValueType) for (int i = 0; i < a.Length; i++) a.SetValue(Blank(e, parent, name + i), i);
			return a;
		}
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
		if (type.IsAbstract || type.IsInterface || type.IsValueType || typeof(Delegate).IsAssignableFrom(type)) return null;
		if (type == typeof(GameObject)) return Child(name, parent);
		if (type == typeof(Transform)) return Child(name, parent).transform;
		if (typeof(Component).IsAssignableFrom(type))
		{
			// The game's own scripts: one shared instance per type, the live one if there is one.
			if (type.Assembly == game)
			{
				Object live = Live(type);
				if (live == null && made.TryGetValue(type, out Component hidden) && hidden) live = hidden;
				if (live != null) return live;
				GameObject holder = Child(type.Name, parent);
				// A script that shows its own object (a sub-screen, a popup) starts hidden until its code
				// does; so does another scene's root, which Top.Flow finds once that scene is loaded.
				if (ShowsItself(type) || Array.IndexOf(sceneRoots, type) >= 0) holder.SetActive(false);
				Component instance = made[type] = holder.AddComponent(type);
				Fill(instance, instance.transform);
				return instance;
			}
			Component component = FillAssets(Child(name, parent).AddComponent(type));
			// An NGUI UI root holds the camera that draws it (Top's UI camera is read back for screenshots).
			if (type == typeof(UIRoot)) Child("Camera", component.transform).AddComponent<Camera>();
			return component;
		}
		if (typeof(ScriptableObject).IsAssignableFrom(type)) return ScriptableObject.CreateInstance(type);
		if (typeof(Object).IsAssignableFrom(type)) { var asset = (Object)Activator.CreateInstance(type, true); asset.name = name; return asset; }
		// Plain serializable classes are nested no deeper than Unity's own limit of 7.
		if (type.Assembly == game && type.IsSerializable && type.GetConstructor(Type.EmptyTypes) != null && depth < 7)
		{
			object plain = Activator.CreateInstance(type);
			depth++;
			try { Fill(plain, parent); } finally { depth--; }
			return plain;
		}
		return null;
	}

	/// <summary>A popup that hides its own object but never shows it is shown through the first self-showing game
	/// script it holds (a bubble) and whose object it never reaches itself, so that script sits on the popup's own
	/// object: a fresh one, not the shared one.</summary>
	static Component OwnObjectPart(object holder, FieldInfo f, Transform parent)
	{
		Type type = f.FieldType;
		if (!(holder is MonoBehaviour h) || h.transform != parent || type.Assembly != game || type.IsAbstract || !ShowsItself(type)
			|| ShowsItself(h.GetType()) || !SetsOwnActive(h.GetType(), 0x16) || h.GetComponents<MonoBehaviour>().Length > 1
			|| ReachesObjectOf(f)) return null;
		Component own = h.gameObject.AddComponent(type);
		Fill(own, own.transform);
		return own;
	}

	static readonly Dictionary<(Type, byte), bool> setsOwnActive = new Dictionary<(Type, byte), bool>();

	static bool ShowsItself(Type type) { return SetsOwnActive(type, 0x17); }

	/// <summary>Whether the type's own code calls SetActive(gameObject, b), SetActiveSelf(gameObject, b) or gameObject.SetActive(b)
	/// (ldc.i4.1 shows, ldc.i4.0 hides).</summary>
	static bool SetsOwnActive(Type type, byte ldcBool)
	{
		if (setsOwnActive.TryGetValue((type, ldcBool), out bool known)) return known;
		bool found = false;
		foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		{
			byte[] il = m.GetMethodBody()?.GetILAsByteArray();
			if (il == null) continue;
			// ldarg.0; call get_gameObject; ldc.i4.0|1; call|callvirt SetActive
			for (int i = 0; i + 12 <= il.Length && !found; i++)
				if (il[i] == 0x02 && il[i + 1] == 0x28 && il[i + 6] == ldcBool && (il[i + 7] == 0x28 || il[i + 7] == 0x6F))
					found = Named(m.Module, il, i + 2, "get_gameObject") && (Named(m.Module, il, i + 8, "SetActive") || Named(m.Module, il, i + 8, "SetActiveSelf"));
			if (found) break;
		}
		return setsOwnActive[(type, ldcBool)] = found;
	}

	/// <summary>Whether the field's class reads the field's gameObject or transform (ldfld f; call get_gameObject|get_transform).</summary>
	static bool ReachesObjectOf(FieldInfo f)
	{
		foreach (MethodInfo m in f.DeclaringType.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		{
			byte[] il = m.GetMethodBody()?.GetILAsByteArray();
			if (il == null) continue;
			for (int i = 0; i + 10 <= il.Length; i++)
				if (il[i] == 0x7B && (il[i + 5] == 0x28 || il[i + 5] == 0x6F) && (Named(m.Module, il, i + 6, "get_gameObject") || Named(m.Module, il, i + 6, "get_transform")))
					try { if (m.Module.ResolveField(BitConverter.ToInt32(il, i + 1)) == f) return true; }
					catch (ArgumentException) { }
		}
		return false;
	}

	static bool Named(Module module, byte[] il, int at, string name)
	{
		try { return module.ResolveMethod(BitConverter.ToInt32(il, at))?.Name == name; }
		catch (ArgumentException) { return false; }
	}

	/// <summary>An engine or NGUI component from the scene holds its assets (material, texture, clip...): blank ones.</summary>
	static Component FillAssets(Component c)
	{
		foreach (PropertyInfo p in c.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
			if (p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && IsAsset(p.PropertyType) && p.GetValue(c) == null)
			{
				try { p.SetValue(c, Blank(p.PropertyType, null, p.Name)); }
				catch (TargetInvocationException) { }	// a setter that needs more than a blank asset
			}
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			if (IsAsset(f.FieldType) && f.GetValue(c) == null) f.SetValue(c, Blank(f.FieldType, null, f.Name));
			// and the widgets it is wired to (an input's label): blank ones on its children.
			else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract && f.GetValue(c) == null)
				f.SetValue(c, FillAssets(Child(f.Name, c.transform).AddComponent(f.FieldType)));
		return c;
	}

	static bool IsAsset(Type t)
	{
		return typeof(Object).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject) && !t.IsAbstract;
	}

	static GameObject Child(string name, Transform parent)
	{
		var g = new GameObject(name) { blank = true };
		// Each blank sits in a container of its own, as scene objects do, so that code hiding a
		// widget's parent (x.transform.parent.gameObject) hides that container, not the field's holder.
		var container = new GameObject(name + " container") { blank = true };
		if (parent != null) container.transform.SetParent(parent, false);
		g.transform.SetParent(container.transform, false);
		return g;
	}
}
