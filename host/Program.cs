// The start: plays the engine's part. Loads the first scene, runs frames at a fixed step and reads typed
// commands from standard input, one a line (see README): call, set, frames, show, load, key, click, quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
	public static int Main(string[] args)
	{
		using var db = StatsDb.StatsDbServer.Start();
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("STUB_HOSTS")))
			Environment.SetEnvironmentVariable("STUB_HOSTS", db.HostMap);
		SceneLoader.Install();
		Application.LoadLevel(0);
		Run(300);
		Show();
		string line;
		while (!EngineLoop.quitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			try
			{
				if (!Command(words)) break;
			}
			catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
		}
		return 0;
	}

	/// <summary>Runs one typed command; false ends the session.</summary>
	public static bool Command(string[] words)
	{
		switch (words[0])
		{
			case "call":
				Call(Resolve(words[1]), words[2], words.Length > 3 ? words[3].Split(' ') : new string[0]);
				Run(1);
				break;
			case "set":
				Set(Resolve(words[1]), words[2], words.Length > 3 ? words[3] : "");
				Run(1);
				break;
			case "frames": Run(int.Parse(words[1])); break;
			case "show": Show(); break;
			case "load": SceneLoader.LoadScene(words[1]); Run(1); break;
			case "key": Input.PressKey(words[1]); Run(2); break;
			case "click":
				if (float.TryParse(words[1], out float x)) Input.Click(new Vector3(x, float.Parse(words[2])), words.Length > 3 ? int.Parse(words[3]) : 0);
				else Input.Click(DrawnAt(Resolve(words[1])), words.Length > 2 ? int.Parse(words[2]) : 0);
				Run(2);
				break;
			case "quit": return false;
			default: Console.WriteLine("unknown command: " + words[0]); break;
		}
		return true;
	}

	/// <summary>Runs frames and reports what the game's scripts threw meanwhile.</summary>
	public static void Run(int frames)
	{
		int seen = EngineLoop.exceptions.Count;
		EngineLoop.Frames(frames);
		for (int i = seen; i < EngineLoop.exceptions.Count; i++) Console.WriteLine("exception: " + EngineLoop.exceptions[i].Message);
	}

	static Type FindType(string name)
	{
		foreach (Assembly a in new[] { typeof(Top).Assembly, typeof(GameObject).Assembly })
		{
			Type t = a.GetTypes().FirstOrDefault(x => x.Name == name);
			if (t != null) return t;
		}
		return null;
	}

	/// <summary>The object a target names: <c>Type</c>, <c>Type#n</c> (the n-th of that type, hierarchy order, from 1),
	/// an object's name, or a path <c>Type.field[.field…]</c> / <c>Type.field[i]</c> to what a field (instance or static) holds.</summary>
	static object Resolve(string target)
	{
		string[] path = target.Split('.');
		string[] head = path[0].Split('#');
		Type type = FindType(head[0]);
		int n = head.Length > 1 ? int.Parse(head[1]) : 1;
		if (type == null)
		{
			if (path.Length > 1) throw new ArgumentException("no type " + head[0]);
			return Nth(InHierarchyOrder(typeof(GameObject)).Where(o => o.name == target).ToList(), n, target);
		}
		object current = null;
		bool resolved = false;
		foreach (string step in path.Skip(1))
		{
			string[] member = step.TrimEnd(']').Split('[');
			Type t = resolved ? current.GetType() : type;
			const BindingFlags any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
			FieldInfo f = t.GetField(member[0], any);
			PropertyInfo p = f == null ? t.GetProperty(member[0], any) : null;
			if (f == null && p == null) throw new ArgumentException("no member " + member[0] + " on " + t.Name);
			bool isStatic = f != null ? f.IsStatic : p.GetMethod.IsStatic;
			if (!resolved && !isStatic) current = Nth(InHierarchyOrder(type), n, path[0]);
			current = f != null ? f.GetValue(isStatic ? null : current) : p.GetValue(isStatic ? null : current);
			if (member.Length > 1) current = ((IList)current)[int.Parse(member[1])];
			if (current == null) throw new ArgumentException(target + " holds nothing");
			resolved = true;
		}
		return resolved ? current : Nth(InHierarchyOrder(type), n, target);
	}

	/// <summary>The live objects of a type, root by root, each root's objects depth first.</summary>
	static List<Object> InHierarchyOrder(Type type)
	{
		if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject)) return Object.FindObjectsOfType(type, true).ToList();
		var all = new List<Object>();
		foreach (GameObject root in Object.FindObjectsOfType(typeof(GameObject), true).Cast<GameObject>().Where(g => g.transform.parent == null))
			all.AddRange(type == typeof(GameObject) ? root.GetComponentsInChildren<Transform>(true).Select(t => (Object)t.gameObject) : root.GetComponentsInChildren(type, true));
		return all;
	}

	/// <summary>The n-th (from 1) of the objects, counting those active in the hierarchy where there are any (a hidden one can be set up too).</summary>
	static Object Nth(List<Object> all, int n, string target)
	{
		List<Object> active = all.Where(o => (o as GameObject ?? (o as Component)?.gameObject)?.activeInHierarchy == true).ToList();
		List<Object> from = active.Count > 0 ? active : all;
		if (n < 1 || n > from.Count) throw new ArgumentException("no live " + target);
		return from[n - 1];
	}

	static void Call(object target, string method, string[] args)
	{
		// the overload whose parameters all of the words convert to, plain values before objects
		string why = "";
		foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public)
			.Where(x => x.Name == method && x.GetParameters().Length == args.Length)
			.OrderBy(x => x.GetParameters().Count(p => !IsPlain(p.ParameterType))))
		{
			object[] values;
			try { values = m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray(); }
			catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidCastException || e is OverflowException || e is JsonException) { why = ": " + e.Message; continue; }
			object result = m.Invoke(target, values);
			if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
			return;
		}
		throw new ArgumentException("no method " + method + " taking " + string.Join(" ", args) + why);
	}

	static void Set(object target, string member, string value)
	{
		Type t = target.GetType();
		FieldInfo f = t.GetField(member, BindingFlags.Instance | BindingFlags.Public);
		if (f != null) { f.SetValue(target, Convert(value, f.FieldType, target)); return; }
		PropertyInfo p = t.GetProperty(member, BindingFlags.Instance | BindingFlags.Public);
		if (p == null) throw new ArgumentException("no member " + member);
		p.SetValue(target, Convert(value, p.PropertyType, target));
	}

	static bool IsPlain(Type type) { return type.IsPrimitive || type.IsEnum || type == typeof(string); }

	static object Convert(string s, Type type, object target = null)
	{
		// "self": the target object's own component of that type, as the inspector wires a script to its own panel
		if (s == "self" && typeof(Component).IsAssignableFrom(type) && target is Component own) return own.GetComponent(type);
		if (type.IsEnum) return Enum.Parse(type, s);
		if (IsPlain(type) || type == typeof(object)) return System.Convert.ChangeType(s, type, System.Globalization.CultureInfo.InvariantCulture);
		// a plain game class written as JSON (no spaces), e.g. {"id":"a1","name":"Ann"}
		if (s.StartsWith("{") && !typeof(Object).IsAssignableFrom(type)) return JsonSerializer.Deserialize(s, type, new JsonSerializerOptions { IncludeFields = true });
		// an object given as a target; a component's own object where a GameObject is asked for, as NGUI passes the pressed button's
		object o = Resolve(s);
		if (type == typeof(GameObject) && o is Component c) return c.gameObject;
		if (typeof(Component).IsAssignableFrom(type) && o is GameObject g) o = g.GetComponent(type);
		if (!type.IsInstanceOfType(o)) throw new InvalidCastException(s + " is no " + type.Name);
		return o;
	}

	/// <summary>The screen pixel at the centre of where an object's widgets (else the object) are drawn, through the camera that draws it.</summary>
	static Vector3 DrawnAt(object target)
	{
		Transform t = (target as Component)?.transform ?? ((GameObject)target).transform;
		Bounds b = NGUIMath.CalculateAbsoluteWidgetBounds(t);
		return UICamera.CameraFor(t.gameObject).WorldToScreenPoint(b.size == Vector3.zero ? t.position : b.center);
	}

	/// <summary>Prints what the screens show: the drawn labels' texts, sprites' names, textures (name, size) and pressable buttons' names,
	/// then the texts that scripts drew with GUI.Label in the last frame.</summary>
	public static void Show()
	{
		foreach (GameObject root in Object.FindObjectsOfType<GameObject>().Where(g => g.transform.parent == null && g.activeInHierarchy))
		{
			var labels = root.GetComponentsInChildren<UILabel>().Where(l => Drawn(l) && !string.IsNullOrEmpty(l.text)).Select(l => "\"" + l.text + "\"");
			var sprites = root.GetComponentsInChildren<UISprite>().Where(s => Drawn(s) && !string.IsNullOrEmpty(s.spriteName)).Select(s => "[" + s.spriteName + "]");
			var textures = root.GetComponentsInChildren<UITexture>().Where(t => Drawn(t) && t.mainTexture != null && t.mainTexture.width > 0)
				.Select(t => "[texture " + (t.mainTexture.name == "" ? "" : t.mainTexture.name + " ") + t.width + "x" + t.height + "]");
			var buttons = root.GetComponentsInChildren<UIButton>().Where(b => b.isEnabled).Select(b => "<" + b.name + ">");
			string shown = string.Join(" ", labels.Concat(sprites).Concat(textures).Concat(buttons));
			if (shown.Length > 0) Console.WriteLine(root.name + ": " + shown);
		}
		foreach (var drawn in GUI.labels.GroupBy(l => l.Key))
			Console.WriteLine(drawn.Key.GetType().Name + ": " + string.Join(" ", drawn.Select(l => "\"" + l.Value + "\"")));
	}

	/// <summary>Whether a widget draws: enabled, and its alpha times its parents' (widgets and panels, as NGUI fades a group) above zero.</summary>
	static bool Drawn(UIWidget w)
	{
		float alpha = w.alpha;
		for (Transform t = w.transform.parent; t != null; t = t.parent)
			foreach (UIRect r in t.GetComponents<UIRect>()) alpha *= r.alpha;
		return w.enabled && alpha > 0f;
	}
}
