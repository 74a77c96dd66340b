// Stand-in for UnityEngine.ScriptableObject: script data objects made by CreateInstance (Awake and OnEnable run, as in Unity).
using System;
using System.Reflection;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = "";
			Reflect.Methods life = Reflect.Life(type);
			foreach (MethodInfo m in new[] { life.awake, life.onEnable })
				if (m != null) EngineLoop.Guard(() => m.Invoke(so, BindingFlags.DoNotWrapExceptions, null, null, null));
			return so;
		}
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(string className)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(className);
				if (t != null && typeof(ScriptableObject).IsAssignableFrom(t)) return CreateInstance(t);
			}
			return null;
		}
	}
}
