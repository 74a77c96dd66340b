// Stand-in for UnityEngine.Application: paths, platform (a desktop player, not genuine), URLs, Quit and level loading through EngineLoop's hooks.
using System;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Application
	{
		static string persistent;

		/// <summary>
		/// Always false, while Unity reports true for a build that was not altered.
		/// </summary>
		public static bool genuine { get { return false; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static int targetFrameRate { get; set; } = -1;

		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("STUB_PERSISTENT_DATA_PATH");
				// Unity builds this path from the company and product names; here it comes from an
				// environment variable or a fixed temp folder.
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Path.GetTempPath(), "dating-agency-data");
				if (p != persistent) { Directory.CreateDirectory(p); persistent = p; }
				return p;
			}
		}

		/// <summary>
		/// Only logs the address; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			foreach (Object o in Object.Snapshot())
				if (o is MonoBehaviour mb && !mb.destroyed)
				{
					MethodInfo m = Reflect.Message(mb.GetType(), "OnApplicationQuit", null);
					if (m != null && m.GetParameters().Length == 0) EngineLoop.Guard(() => m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null));
				}
			EngineLoop.quitRequested = true;
		}

		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";
		public static void LoadLevel(int index) { EngineLoop.RequestLoad(index, false); }
		public static void LoadLevel(string name) { EngineLoop.RequestLoad(name, false); }
		public static AsyncOperation LoadLevelAsync(int index) { return EngineLoop.RequestLoad(index, true); }
		public static AsyncOperation LoadLevelAsync(string levelName) { return EngineLoop.RequestLoad(levelName, true); }
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish,
		French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian,
		Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese,
		ChineseSimplified, ChineseTraditional, Unknown
	}
}
