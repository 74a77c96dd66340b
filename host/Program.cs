// The start: plays the engine's part. Loads the first scene, runs frames at a fixed step and reads typed
// commands from standard input, one a line (see README): call, set, frames, show, load, key, quit.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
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
				Call(FindLive(words[1]), words[2], words.Length > 3 ? words[3].Split(' ') : new string[0]);
				Run(1);
				break;
			case "set":
				Set(FindLive(words[1]), words[2], words.Length > 3 ? words[3] : "");
				Run(1);
				break;
			case "frames": Run(int.Parse(words[1])); break;
			case "show": Show(); break;
			case "load": SceneLoader.LoadScene(words[1]); Run(1); break;
			case "key": Input.PressKey(words[1]); Run(2); break;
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
		throw new ArgumentException("no type " + name);
	}

	/// <summary>The live object of that type, preferring one that is active in the hierarchy (a hidden one can be set up too).</summary>
	static Object FindLive(string typeName)
	{
		Object[] all = Object.FindObjectsOfType(FindType(typeName), true);
		Object found = all.FirstOrDefault(o => o is Component c && c.gameObject.activeInHierarchy) ?? all.FirstOrDefault();
		if (found == null) throw new ArgumentException("no live " + typeName);
		return found;
	}

	static void Call(Object target, string method, string[] args)
	{
		MethodInfo m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public)
			.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
		if (m == null) throw new ArgumentException("no method " + method + " taking " + args.Length + " arguments");
		ParameterInfo[] ps = m.GetParameters();
		object[] values = ps.Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
		object result = m.Invoke(target, values);
		if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
	}

	static void Set(Object target, string member, string value)
	{
		Type t = target.GetType();
		FieldInfo f = t.GetField(member, BindingFlags.Instance | BindingFlags.Public);
		if (f != null) { f.SetValue(target, Convert(value, f.FieldType, target)); return; }
		PropertyInfo p = t.GetProperty(member, BindingFlags.Instance | BindingFlags.Public);
		if (p == null) throw new ArgumentException("no member " + member);
		p.SetValue(target, Convert(value, p.PropertyType, target));
	}

	static object Convert(string s, Type type, Object target = null)
	{
		// "self": the target object's own component of that type, as the inspector wires a script to its own panel
		if (s == "self" && typeof(Component).IsAssignableFrom(type) && target is Component own) return own.GetComponent(type);
		if (type.IsEnum) return Enum.Parse(type, s);
		return System.Convert.ChangeType(s, type, System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>Prints what the screens show: the active labels' texts and sprites' names.</summary>
	public static void Show()
	{
		foreach (GameObject root in Object.FindObjectsOfType<GameObject>().Where(g => g.transform.parent == null && g.activeInHierarchy))
		{
			var labels = root.GetComponentsInChildren<UILabel>().Where(l => l.enabled && !string.IsNullOrEmpty(l.text)).Select(l => "\"" + l.text + "\"");
			var sprites = root.GetComponentsInChildren<UISprite>().Where(s => s.enabled && !string.IsNullOrEmpty(s.spriteName)).Select(s => "[" + s.spriteName + "]");
			string shown = string.Join(" ", labels.Concat(sprites));
			if (shown.Length > 0) Console.WriteLine(root.name + ": " + shown);
		}
	}
}
