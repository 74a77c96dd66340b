// The scene stand-in: builds the objects each scene holds (the screen root that Top.Flow finds) and
// fills their serialized fields with blank objects, as Unity fills them from scene data (shared/DESIGN.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class SceneLoader
{
	// Scene index -> the root Top.Flow finds there (LoadingScreen loads the credits, screen 5, as scene 4).
	static readonly Type[] sceneRoots = { typeof(TitleScreen), typeof(FlowMainMenu), typeof(FlowDatingAgency), typeof(FlowDate), typeof(GameCompleteScreen) };
	// Arrays get this many blank elements unless SceneFacts knows the scene's: the largest constant index the
	// game uses on a scene array is 20 (CreateCharacterFlow's continue sounds).
	const int ArrayLength = 21;
	static readonly Assembly game = typeof(Top).Assembly;
	static int depth;
	// Above zero while filling a part that the scene shows from the start, with what it holds.
	static int shown;
	// The shared instances made so far (inactive ones are not found by FindObjectsOfType); Top's outlive a scene.
	static readonly Dictionary<Type, Component> made = new Dictionary<Type, Component>();
	// The root being built: shared objects sit under it.
	static Transform root;

	public static void Install()
	{
		EngineLoop.LoadSceneIndex = LoadScene;
		EngineLoop.LoadSceneName = LoadScene;
		EngineLoop.BlankComponentAdded = c => { if (c.GetType().Assembly == game) FillRoot(c); else FillAssets(c); };
		// A prefab placeholder holds the game script that its prefab holds (a blank one, filled as above).
		EngineLoop.PrefabMade = (path, g) => { if (SceneFacts.Get(path) is Type t) g.GetComponent(t); };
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
		try
		{
			var g = new GameObject(name, rootType, typeof(UIRoot)) { blank = true };
			PixelPerfect(g.GetComponent<UIRoot>());
			// A test scene's root sits under a UI root and its camera, as NGUI lays scenes out (CharacterBody
			// scales its sprites' great-grandparent).
			if (index < 0) g.transform.SetParent(Child("Camera", Child("UI Root", null).transform).transform, false);
			var screen = (MonoBehaviour)g.GetComponent(rootType);
			// Top (with the title screen beside it) and the online singletons that nothing references but their own Instance.
			if (index == 0 && Live(typeof(Top)) == null)
				FillRoot(new GameObject("Top", typeof(Top), typeof(PlayerStatsDB), typeof(OnlineHighScores)) { blank = true }.GetComponent<Top>());
			FillRoot(screen);
			// The first scene's Initialize finds or makes Top; the game-complete scene also shows the credits
			// (stage 5), so no later scene sets the stage.
			if (index == 0) FillRoot(new GameObject("Initialize") { blank = true }.AddComponent<Initialize>());
			return screen;
		}
		finally { EngineLoop.Release(); }
	}

	static Object Live(Type t)
	{
		foreach (Object o in Object.FindObjectsOfType(t)) if (o.GetType() == t) return o;
		return made.TryGetValue(t, out Component hidden) && hidden ? hidden : null;
	}

	static void FillRoot(Component c)
	{
		Transform outer = root;
		root = c.transform.root;
		try { Fill(c, c.transform, c.GetType().Name, -1); } finally { root = outer; }
	}

	/// <summary>Fills every null serialized field of a game object with a blank one of the field's type, and sets the
	/// scene facts known for its fields (path: "Holder.field" of the field it sits in; slot: its index in that array).</summary>
	static void Fill(object target, Transform parent, string path, int slot)
	{
		// Fields that sit in another field's object come after the rest, and then the facts of widgets' members.
		var later = new List<(FieldInfo, string, string, SceneFacts.In)>();
		var widgets = new List<(Component, string, string)>();
		for (Type t = target.GetType(); t != null && t.Assembly == game; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
				string key = t.Name + "." + f.Name, at = path + "." + f.Name;
				object fact = SceneFacts.Get(at) ?? SceneFacts.Get(key);
				if (fact is Array values && !f.FieldType.IsArray) fact = slot >= 0 && slot < values.Length ? values.GetValue(slot) : null;
				// The scene's colours are visible ones (a blank colour, all 0, hides what the code paints with it).
				if (fact == null && f.FieldType == typeof(Color) && f.GetValue(target).Equals(default(Color))) fact = Color.white;
				if (fact == SceneFacts.Self) { f.SetValue(target, ((Component)target).GetComponent(f.FieldType)); continue; }
				if (fact == SceneFacts.Live) { f.SetValue(target, Live(f.FieldType)); continue; }
				if (fact is SceneFacts.Is same) { object found = Follow(same.path, parent); f.SetValue(target, found is Array all && !f.FieldType.IsArray ? all.GetValue(slot) : found); continue; }
				if (f.FieldType.IsInstanceOfType(fact)) { f.SetValue(target, fact); continue; }
				object v = f.GetValue(target);
				if (v != null && !(v is Object o && !o)) continue;
				if (fact is SceneFacts.In inside) { later.Add((f, key, at, inside)); continue; }
				object blank = OwnObjectPart(target, f, parent) ?? Blank(f.FieldType, parent, f.Name, key, fact, -1, target);
				foreach (object part in blank as Array ?? new[] { blank })	// a widget, or each of an array's
					if (part is Component widget && widget.GetType().Assembly != game) widgets.Add((widget, at, key));
				if (blank != null) f.SetValue(target, blank);
				Put(blank, fact);
				if (fact is SceneFacts.With with)
					foreach (Type held in with.types)
						widgets.Add((FillAssets(((blank as Component)?.gameObject ?? (GameObject)blank).AddComponent(held)), at + "." + held.Name, key + "." + held.Name));
			}
		foreach ((FieldInfo f, string key, string at, SceneFacts.In inside) in later)
		{
			// an array's slots each sit in the same slot of the other field's array (a single part in the slot named)
			object into = f.DeclaringType.GetField(inside.field).GetValue(target);
			object blank = Blank(f.FieldType, parent, f.Name, key, inside.fact ?? (into as Array)?.Length, -1, target);
			for (int i = 0; i < ((blank as Array)?.Length ?? 1); i++)
			{
				object part = blank is Array slots ? slots.GetValue(i) : blank, holder = into is Array holders ? holders.GetValue(inside.slot + i) : into;
				Transform own = (part as Component)?.transform ?? ((GameObject)part).transform, group = own.parent;
				own.SetParent((holder as Component)?.transform ?? ((GameObject)holder).transform, false);
				Object.DestroyImmediate(group.gameObject);
			}
			if (blank is Component widget && widget.GetType().Assembly != game) widgets.Add((widget, at, key));
			f.SetValue(target, blank);
		}
		foreach ((Component widget, string at, string key) in widgets) Members(widget, at, key, target, parent);
	}

	/// <summary>A blank of the type for the field "key" (fact: what SceneFacts knows of it), under parent.</summary>
	static object Blank(Type type, Transform parent, string name, string key, object fact = null, int slot = -1, object holder = null)
	{
		if (type == typeof(string)) return "";
		if (type.IsArray && type.GetArrayRank() == 1)
		{
			Type e = type.GetElementType();
			Array slots = fact as Array;
			// An array of a type no blank can be made of (abstract, interface) holds nothing.
			Array a = Array.CreateInstance(e, e.IsAbstract || e.IsInterface ? 0 : slots?.Length ?? (fact as int?) ?? ArrayLength);
			if (e == typeof(Color)) for (int i = 0; i < a.Length; i++) a.SetValue(Color.white, i);
			if (!e.IsValueType)
				for (int i = 0; i < a.Length; i++)
				{
					object slotFact = slots?.GetValue(i);
					object element = Blank(e, parent, slotFact as string ?? name + i, key, slotFact, i, holder);
					// A named slot: its object and the group it sits in carry the name that the code reads.
					Transform named = (element as Component)?.transform ?? (element as GameObject)?.transform;
					if (slotFact is string slotName && named != null) named.name = named.parent.name = slotName;
					if (SceneFacts.Get(key + ".group") is Type group && named != null) named.parent.gameObject.AddComponent(group);
					Put(element, slotFact);
					a.SetValue(element, i);
				}
			return a;
		}
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
		// Curves and gradients as the inspector makes them: a curve with no keys (0 everywhere), a white gradient.
		if (type == typeof(AnimationCurve)) return new AnimationCurve();
		if (type == typeof(Gradient)) return new Gradient();
		if (type.IsAbstract || type.IsInterface || type.IsValueType || typeof(Delegate).IsAssignableFrom(type)) return null;
		if (type == typeof(GameObject))
		{
			GameObject g = Child(name, parent);
			// Children the scene gives it, with just the component named (not blank ones).
			if (fact is SceneFacts.Children k)
				for (int i = 0; i < k.count; i++) new GameObject(name + i, k.types).transform.SetParent(g.transform, false);
			if (fact == SceneFacts.Hidden) g.SetActive(false);	// down until its holder's code shows it
			return g;
		}
		if (type == typeof(Transform)) return Child(name, parent).transform;
		if (typeof(Component).IsAssignableFrom(type))
			return type.Assembly == game ? Script(type, parent, name, key, slot, holder as Component, fact) : FillAssets(Child(name, parent).AddComponent(type));
		// A game asset (a character) is the scene author's to assign: unassigned, it stays null.
		if (typeof(ScriptableObject).IsAssignableFrom(type)) return type.Assembly == game ? null : ScriptableObject.CreateInstance(type);
		if (typeof(Object).IsAssignableFrom(type)) { var asset = (Object)Activator.CreateInstance(type, true); asset.name = name; return asset; }
		// Plain serializable classes are nested no deeper than Unity's own limit of 7.
		if (type.Assembly == game && type.IsSerializable && type.GetConstructor(Type.EmptyTypes) != null && depth < 7)
		{
			object plain = Activator.CreateInstance(type);
			depth++;
			try { Fill(plain, parent, key, slot); } finally { depth--; }
			return plain;
		}
		return null;
	}

	/// <summary>Gives the object made for a field or slot its place for the physics stand-in, or its pegs.</summary>
	static void Put(object made, object fact)
	{
		GameObject g = (made as Component)?.gameObject ?? made as GameObject;
		if (g != null && fact is SceneFacts.Place p)
		{
			g.transform.localPosition = new Vector3(p.x, p.y);
			if (p.box > 0f) { var b = g.AddComponent<BoxCollider>(); b.size = new Vector3(p.box, p.box, 1f); b.isTrigger = p.trigger; }
			if (p.circle > 0f) { var c = g.AddComponent<CircleCollider2D>(); c.radius = p.circle; c.isTrigger = p.trigger; }
			if (p.held) g.AddComponent<Rigidbody2D>().isKinematic = true;
		}
		else if (g != null && fact is SceneFacts.Pegs pegs)
			for (int i = 0; i < pegs.places.Length; i++)
			{
				var peg = new GameObject(g.name + " peg " + (i + 1), pegs.types);
				peg.transform.SetParent(g.transform, false);
				Put(peg, pegs.places[i]);
			}
	}

	/// <summary>A game script in a field of the holder (under parent): null for the holder's own type; the script of
	/// that type that the holder sits in (a part's way back to its screen); the scene's one instance of a shared
	/// type; else a part of its own, under the holder (or on the holder's own object, when its code gets the holder
	/// from there).</summary>
	static Component Script(Type type, Transform parent, string name, string key, int slot, Component holder, object fact)
	{
		if (holder != null && holder.GetType() == type) return null;
		for (Transform t = parent; t != null; t = t.parent)
			foreach (Component c in t.gameObject.GetComponents(type)) if (c != holder) return c;
		if (Array.IndexOf(sceneRoots, type) >= 0) return (Component)Live(type);
		// Top is built before the flows' scenes: it holds none of their screens.
		if (root.GetComponents<Top>().Length > 0 && HeldByFlow(type)) return null;
		bool shared = Shared(type);
		if (shared && Live(type) is Component live) return live;
		GameObject g = holder != null && !shared && GetsOwn(type, holder.GetType()) ? holder.gameObject : Child(name, shared ? root : parent);
		// A script that shows its own object (a sub-screen, a popup, a bubble) starts hidden until its code does,
		// unless the scene shows it from the start, with what it holds (a shared object is none of its holder's).
		int outer = shown;
		if (shared) shown = 0;
		if (fact == SceneFacts.Shown) shown++;
		if (g != holder?.gameObject && ShowsItself(type) && shown == 0) g.SetActive(false);
		Component instance = g.AddComponent(type);
		if (shared) made[type] = instance;
		try { Fill(instance, instance.transform, key, slot); } finally { shown = outer; }
		return instance;
	}

	/// <summary>What the game holds once per scene: Top and what it holds (its managers), what the scene's flows hold
	/// (their screens and sound tools), and a script with a static field of its own type (its instance).</summary>
	static bool Shared(Type type)
	{
		if (type == typeof(Top) || Holds(typeof(Top), type) || HeldByFlow(type)) return true;
		foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			if (f.FieldType == type) return true;
		return false;
	}

	static bool HeldByFlow(Type type)
	{
		foreach (Type r in sceneRoots) if (r.Name.StartsWith("Flow") && Holds(r, type)) return true;
		return false;
	}

	static bool Holds(Type holder, Type type)
	{
		foreach (FieldInfo f in holder.GetFields(BindingFlags.Instance | BindingFlags.Public)) if (f.FieldType == type) return true;
		return false;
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
		Fill(own, own.transform, h.GetType().Name + "." + f.Name, -1);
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

	/// <summary>Whether the type's own code gets the holder's script from its own object (ldarg.0; call GetComponent&lt;H&gt;).</summary>
	static bool GetsOwn(Type type, Type holder)
	{
		foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		{
			byte[] il = m.GetMethodBody()?.GetILAsByteArray();
			if (il == null) continue;
			for (int i = 1; i + 5 <= il.Length; i++)
				if (il[i - 1] == 0x02 && (il[i] == 0x28 || il[i] == 0x6F) && Resolve(m.Module, il, i + 1) is MethodInfo c
					&& c.Name == "GetComponent" && c.IsGenericMethod && c.GetGenericArguments()[0] == holder) return true;
		}
		return false;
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

	static bool Named(Module module, byte[] il, int at, string name) { return Resolve(module, il, at)?.Name == name; }

	static MethodBase Resolve(Module module, byte[] il, int at)
	{
		try { return module.ResolveMethod(BitConverter.ToInt32(il, at)); }
		catch (ArgumentException) { return null; }
	}

	/// <summary>Sets the scene facts known for the members of an engine or NGUI component in the holder's field at (or
	/// key): a value, or a call of the holder's (or a script's beside it) method or the showing of an object added to an event list (a tween's onFinished).</summary>
	static void Members(Component c, string at, string key, object holder, Transform place)
	{
		foreach (MemberInfo m in c.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public))
		{
			object fact = SceneFacts.Get(at + "." + m.Name) ?? SceneFacts.Get(key + "." + m.Name);
			if (fact is SceneFacts.Calls call && m is FieldInfo list && list.GetValue(c) is List<EventDelegate> events)
			{
				// the holder's method, or that of a script beside it on its object
				EventDelegate.Add(events, () =>
				{
					object on = holder.GetType().GetMethod(call.method) != null ? holder
						: ((Component)holder).GetComponents<MonoBehaviour>().First(b => b.GetType().GetMethod(call.method) != null);
					on.GetType().GetMethod(call.method).Invoke(on, null);
				});
				// a tween that leads on waits, disabled, until its code plays it
				if (c is UITweener tween) tween.enabled = false;
			}
			else if (fact is SceneFacts.Shows shows && m is FieldInfo onTap && onTap.GetValue(c) is List<EventDelegate> taps)
			{
				GameObject g = ((Component)Follow(shows.path, place)).gameObject;
				EventDelegate.Add(taps, () => NGUITools.SetActive(g, true));
			}
			else if (fact != null)
			{
				object v = fact is SceneFacts.Is same ? Follow(same.path, place) : fact;
				if (m is PropertyInfo p) p.SetValue(c, v);
				else if (m is FieldInfo f) f.SetValue(c, v);
			}
		}
	}

	/// <summary>The object at a field path ("Type.field.field…") from the script of that type that the place sits in,
	/// or else the scene's live one.</summary>
	static object Follow(string path, Transform from)
	{
		string[] names = path.Split('.');
		Type type = game.GetType(names[0]);
		object v = null;
		for (Transform t = from; t != null && v == null; t = t.parent) v = t.gameObject.GetComponents(type).FirstOrDefault();
		v ??= Live(type);
		for (int i = 1; i < names.Length && v != null; i++) v = v.GetType().GetField(names[i]).GetValue(v);
		return v;
	}

	/// <summary>An engine or NGUI component from the scene holds its assets (material, texture, clip...): blank ones.</summary>
	static Component FillAssets(Component c)
	{
		foreach (PropertyInfo p in c.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
			if (p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && IsAsset(p.PropertyType) && p.GetValue(c) == null)
			{
				try { p.SetValue(c, Blank(p.PropertyType, null, p.Name, null)); }
				catch (TargetInvocationException) { }	// a setter that needs more than a blank asset
			}
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			if (IsAsset(f.FieldType) && f.GetValue(c) == null) f.SetValue(c, Blank(f.FieldType, null, f.Name, null));
			// and the widgets it is wired to (an input's label): blank ones on its children.
			else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract && f.GetValue(c) == null)
				f.SetValue(c, FillAssets(Child(f.Name, c.transform).AddComponent(f.FieldType)));
		// An NGUI UI root holds the camera that draws it (Top's UI camera is read back for screenshots): orthographic over the root's
		// 2 units, with NGUI's event system on it.
		if (c is UIRoot r) { PixelPerfect(r); Camera cam = Child("Camera", c.transform).AddComponent<Camera>(); cam.orthographic = true; cam.orthographicSize = 1f; cam.gameObject.AddComponent<UICamera>(); }
		return c;
	}

	/// <summary>NGUI scales a pixel-perfect UI root so that its height in pixels spans 2 world units.</summary>
	static void PixelPerfect(UIRoot r) { r.transform.localScale = Vector3.one * (2f / r.manualHeight); }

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
