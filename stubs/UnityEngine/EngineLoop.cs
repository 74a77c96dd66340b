// Stand-in for Unity's player loop: runs frames (Awake, OnEnable, Start, the physics step, Update, coroutines, LateUpdate, destroys), scene loads, and the hooks the host sets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		/// <summary>
		/// Each Frame advances game time by this fixed step times Time.timeScale and real time by
		/// the step alone, whereas in Unity both follow the actual elapsed frame time.
		/// </summary>
		public static float timeStep = 1f / 30f;
		/// <summary>Set by the host's scene loader; called by Application.LoadLevel/LoadLevelAsync after the old scene's objects are destroyed.</summary>
		public static Action<int> LoadSceneIndex;
		public static Action<string> LoadSceneName;
		/// <summary>Every exception a script threw into the loop (Awake, Start, Update, coroutines, Invoke, SendMessage...); each is also logged.</summary>
		public static readonly List<Exception> exceptions = new List<Exception>();
		/// <summary>Called when a blank GameObject answers GetComponent with a new blank component (before its Awake), so the scene stand-in can fill it.</summary>
		public static Action<Component> BlankComponentAdded;
		/// <summary>Called when Resources makes a prefab placeholder (with its path), so the scene stand-in can give it the scripts its prefab holds.</summary>
		public static Action<string, GameObject> PrefabMade;
		/// <summary>Set by Application.Quit.</summary>
		public static bool quitRequested;

		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		internal static readonly List<Action> pollers = new List<Action>();
		static readonly List<Behaviour> held = new List<Behaviour>();
		static int hold;
		static bool inFrame;
		static double clock, realClock;
		static object pendingScene;
		static AsyncOperation pendingOp;

		sealed class Invocation { public MonoBehaviour owner; public string method; public double at; public float rate; }

		// ---- frames ----
		public static void Frame()
		{
			inFrame = true;
			try
			{
				Time.frameCount++;
				float dt = timeStep * Time.timeScale;
				clock += dt;
				realClock += timeStep;
				Time.deltaTime = dt;
				Time.unscaledDeltaTime = timeStep;
				Time.time = (float)clock;
				Time.realtimeSinceStartup = (float)realClock;

				foreach (Action p in pollers.ToArray()) p();
				if (pendingOp != null && pendingScene == null) { pendingOp.Finish(); pendingOp = null; }

				MonoBehaviour[] mbs = behaviours.ToArray();
				foreach (MonoBehaviour mb in mbs)
					if (!mb.destroyed && mb.enableCalled && !mb.started)
					{
						mb.started = true;
						MethodInfo m = Reflect.Life(mb.GetType()).start;
						if (m != null) Guard(() => { if (m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null) is IEnumerator e) mb.StartCoroutine(e); });
					}
				// Physics steps once per frame with the frame's scaled time, and FixedUpdate is
				// never looked up or called, whereas Unity calls FixedUpdate and steps physics on
				// a fixed interval, as many times per frame as the elapsed time needs.
				if (dt > 0f) Simulation.Step(dt);
				Pass(mbs, l => l.update);
				RunInvokes();
				RunRoutines(false);
				Pass(mbs, l => l.lateUpdate);
				GUI.labels.Clear();
				// OnGUI runs once per frame here, whereas Unity calls it once for each GUI event,
				// so usually several times per frame.
				Pass(mbs, l => l.onGUI, true);
				RunDestroys();
				RunRoutines(true);
				if (pendingScene != null && (pendingOp == null || pendingOp.allowSceneActivation)) DoLoad();
				else if (pendingOp != null) pendingOp.progress = 0.9f;

				behaviours.RemoveAll(b => b.destroyed);
				routines.RemoveAll(c => c.done);
				lock (Object.live) Object.live.RemoveAll(o => o.destroyed);
			}
			finally { inFrame = false; }
		}

		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

		/// <summary>Destroys every live object and resets Time and the loop's state (for tests).</summary>
		public static void Reset()
		{
			foreach (Object o in Object.Snapshot())
				if (o is GameObject g && g.transform.parentTr == null) Guard(() => DestroyGameObject(g));
			foreach (Object o in Object.Snapshot()) o.destroyed = true;
			lock (Object.live) Object.live.Clear();
			behaviours.Clear(); routines.Clear(); invokes.Clear(); destroys.Clear(); pollers.Clear(); held.Clear();
			hold = 0; pendingScene = null; pendingOp = null; quitRequested = false;
			clock = realClock = 0;
			Time.time = Time.deltaTime = Time.unscaledDeltaTime = Time.realtimeSinceStartup = Time.levelLoadTime = 0f;
			Time.frameCount = 0;
			Input.Reset();
			Simulation.Reset();
			Time.timeScale = 1f;
			Resources.cache.Clear();
			exceptions.Clear();
		}

		static void Pass(MonoBehaviour[] mbs, Func<Reflect.Methods, MethodInfo> pick, bool gui = false)
		{
			foreach (MonoBehaviour mb in mbs)
			{
				if (mb.destroyed || !mb.started || !mb.enableCalled) continue;
				MethodInfo m = pick(Reflect.Life(mb.GetType()));
				if (gui) GUI.drawing = mb;
				if (m != null) Guard(() => m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null));
			}
		}

		internal static void Guard(Action a)
		{
			try { a(); }
			catch (Exception e) { exceptions.Add(e); Debug.LogException(e); }
		}
		static void Call(Object target, MethodInfo m)
		{
			if (m != null) Guard(() => m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null));
		}

		// ---- activation ----
		/// <summary>Holds Awake/OnEnable of objects made or activated until the matching Release (as when a scene or a copy is built).</summary>
		public static void Hold() { hold++; }
		public static void Release()
		{
			if (--hold > 0) return;
			hold = 0;
			Behaviour[] list = held.ToArray();
			held.Clear();
			foreach (Behaviour b in list) Refresh(b);
		}

		internal static void Register(MonoBehaviour mb) { behaviours.Add(mb); }

		internal static void RefreshTree(GameObject g)
		{
			foreach (Component c in g.components.ToArray()) if (c is Behaviour b) Refresh(b);
			foreach (Transform t in g.transform.children.ToArray()) RefreshTree(t.gameObject);
		}

		internal static void Refresh(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || mb.destroyed || mb.go == null) return;
			if (hold > 0) { held.Add(mb); return; }
			Reflect.Methods life = Reflect.Life(mb.GetType());
			if (!mb.awoken && mb.go.activeInHierarchy)
			{
				mb.awoken = true;
				Call(mb, life.awake);
				if (mb.destroyed) return;
			}
			bool active = mb.go.activeInHierarchy;
			bool want = active && mb.enabledFlag && mb.awoken;
			if (want && !mb.enableCalled) { mb.enableCalled = true; Call(mb, life.onEnable); }
			else if (!want && mb.enableCalled) { mb.enableCalled = false; Call(mb, life.onDisable); }
			if (!active) StopRoutines(mb, c => true);
		}

		// ---- destroy ----
		internal static void ScheduleDestroy(Object o, float delay) { destroys.Add(new KeyValuePair<Object, double>(o, clock + delay)); }

		static void RunDestroys()
		{
			foreach (var d in destroys.ToArray())
				if (d.Value <= clock + 1e-9)
				{
					destroys.Remove(d);
					if (Object.Alive(d.Key)) d.Key.DestroyNow();
				}
		}

		static void Subtree(GameObject g, List<GameObject> into)
		{
			into.Add(g);
			foreach (Transform t in g.transform.children) Subtree(t.gameObject, into);
		}

		internal static void DestroyGameObject(GameObject g)
		{
			if (g.dying) return;
			var all = new List<GameObject>();
			Subtree(g, all);
			foreach (GameObject o in all) o.dying = true;
			foreach (GameObject o in all)
				foreach (Component c in o.components.ToArray())
					if (c is MonoBehaviour mb && mb.enableCalled && !mb.destroyed) { mb.enableCalled = false; Call(mb, Reflect.Life(mb.GetType()).onDisable); }
			foreach (GameObject o in all)
				foreach (Component c in o.components.ToArray())
					if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, Reflect.Life(mb.GetType()).onDestroy);
			foreach (GameObject o in all)
			{
				foreach (Component c in o.components) { c.destroyed = true; if (c is MonoBehaviour mb) Forget(mb); }
				o.destroyed = true;
			}
			Transform p = g.transform.parentTr;
			if (p != null) p.children.Remove(g.transform);
		}

		internal static void DestroyComponent(Component c)
		{
			if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
			if (c is MonoBehaviour mb)
			{
				if (mb.enableCalled) { mb.enableCalled = false; Call(mb, Reflect.Life(mb.GetType()).onDisable); }
				if (mb.awoken) Call(mb, Reflect.Life(mb.GetType()).onDestroy);
				Forget(mb);
			}
			c.destroyed = true;
			c.go?.components.Remove(c);
		}

		static void Forget(MonoBehaviour mb)
		{
			StopRoutines(mb, c => true);
			invokes.RemoveAll(i => i.owner == (object)mb);
		}

		// ---- coroutines ----
		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if (owner.destroyed || owner.go == null || !owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, root = routine, method = method };
			c.stack.Push(routine);
			routines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopRoutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in routines) if (!c.done && c.owner == (object)owner && which(c)) c.done = true;
		}

		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool moved = false;
				try { moved = top.MoveNext(); }
				catch (Exception e) { exceptions.Add(e); Debug.LogException(e); Finish(c); return; }
				if (c.done) return;
				if (!moved)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) { Finish(c); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				if (y is Coroutine inner)
				{
					if (inner.done) continue;
					inner.waiters.Add(c);
				}
				c.wait = y;
				c.waitFrame = Time.frameCount;
				if (y is WaitForSeconds ws) c.resumeAt = clock + ws.seconds;
				return;
			}
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			foreach (Coroutine w in c.waiters.ToArray())
				if (!w.done && w.wait == c) { w.wait = null; Step(w); }
			c.waiters.Clear();
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			object w = c.wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || c.waitFrame >= Time.frameCount) return false;
			if (w is Coroutine inner) return inner.done;
			if (w is AsyncOperation op) return op.isDone;
			if (w is WaitForSeconds) return clock + 1e-9 >= c.resumeAt;
			return true;
		}

		static void RunRoutines(bool endOfFrame)
		{
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.done) continue;
				MonoBehaviour o = c.owner;
				if (o.destroyed || o.go == null || !o.go.activeInHierarchy) { c.done = true; continue; }
				if (Ready(c, endOfFrame)) { c.wait = null; Step(c); }
			}
		}

		// ---- Invoke ----
		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			invokes.Add(new Invocation { owner = owner, method = method, at = clock + time, rate = rate });
		}
		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}
		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invokes.Exists(i => i.owner == (object)owner && (method == null || i.method == method));
		}
		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (!invokes.Contains(i) || i.at > clock + 1e-9) continue;
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (i.owner.go == null || !i.owner.go.activeInHierarchy) continue;
				if (i.rate > 0f) i.at += i.rate; else invokes.Remove(i);
				MethodInfo m = Reflect.Message(i.owner.GetType(), i.method, null);
				if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
				else Guard(() => m.Invoke(i.owner, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new object[] { null }, null));
			}
		}

		// ---- scenes ----
		internal static AsyncOperation RequestLoad(object scene, bool async)
		{
			pendingScene = scene;
			if (!async)
			{
				if (!inFrame) DoLoad();
				return null;
			}
			pendingOp = new AsyncOperation();
			return pendingOp;
		}

		static void DoLoad()
		{
			object scene = pendingScene;
			pendingScene = null;
			foreach (Object o in Object.Snapshot())
				if (o is GameObject g && !g.destroyed && !g.asset && g.transform.parentTr == null && !g.persistent) DestroyGameObject(g);
			foreach (var d in destroys.ToArray()) if (!Object.Alive(d.Key)) destroys.Remove(d);
			Time.levelLoadTime = Time.time;
			if (scene is int index)
			{
				Application.loadedLevel = index;
				Application.loadedLevelName = "";
				if (LoadSceneIndex != null) Guard(() => LoadSceneIndex(index)); else Debug.LogError("Scene " + index + " couldn't be loaded: no scene loader is set.");
			}
			else
			{
				string name = (string)scene;
				Application.loadedLevel = -1;
				Application.loadedLevelName = name;
				if (LoadSceneName != null) Guard(() => LoadSceneName(name)); else Debug.LogError("Scene '" + name + "' couldn't be loaded: no scene loader is set.");
			}
		}
	}

	/// <summary>Reflection lookups of script methods at any access level (own and inherited).</summary>
	internal static class Reflect
	{
		internal sealed class Methods { public MethodInfo awake, onEnable, onDisable, start, update, lateUpdate, onGUI, onDestroy; }
		static readonly Dictionary<Type, Methods> life = new Dictionary<Type, Methods>();
		static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Methods Life(Type t)
		{
			if (!life.TryGetValue(t, out Methods m))
				life[t] = m = new Methods
				{
					awake = Find(t, "Awake", 0), onEnable = Find(t, "OnEnable", 0), onDisable = Find(t, "OnDisable", 0),
					start = Find(t, "Start", 0), update = Find(t, "Update", 0), lateUpdate = Find(t, "LateUpdate", 0),
					onGUI = Find(t, "OnGUI", 0), onDestroy = Find(t, "OnDestroy", 0)
				};
			return m;
		}

		static MethodInfo Find(Type t, string name, int args)
		{
			for (; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Flags))
					if (m.Name == name && m.GetParameters().Length == args && !m.IsGenericMethodDefinition) return m;
			return null;
		}

		/// <summary>The method a message (SendMessage, Invoke, StartCoroutine by name) reaches: one taking the value, else one taking none.</summary>
		internal static MethodInfo Message(Type t, string name, object value)
		{
			string key = t.AssemblyQualifiedName + "|" + name + "|" + (value == null ? "" : value.GetType().FullName);
			if (messages.TryGetValue(key, out MethodInfo found)) return found;
			MethodInfo one = null;
			for (Type b = t; b != null && b != typeof(MonoBehaviour) && b != typeof(object) && one == null; b = b.BaseType)
				foreach (MethodInfo m in b.GetMethods(Flags))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) { one = m; break; }
				}
			MethodInfo r = (value != null ? one : null) ?? Find(t, name, 0) ?? one;
			messages[key] = r;
			return r;
		}
	}
}
