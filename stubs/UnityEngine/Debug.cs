// Stand-in for UnityEngine.Debug: log lines written to standard output.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static void Write(string prefix, object message) { Console.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString())); }
		public static void Log(object message) { Write("", message); }
		/// <summary>
		/// The context argument is ignored here, whereas Unity uses it to link the log entry to
		/// that object.
		/// </summary>
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		public static void LogException(Exception exception) { Write("", exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace); }
	}
}
