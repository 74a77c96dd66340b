// Stand-in for Unity's immediate-mode GUI (GUI, GUIStyle): it draws nothing and no control is ever clicked; the
// texts that Label draws in a frame's OnGUI are kept, with the script that drew each, for the host to print.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		/// <summary>The texts Label drew in the last frame's OnGUI, each with the script whose OnGUI drew it.</summary>
		public static readonly List<KeyValuePair<MonoBehaviour, string>> labels = new List<KeyValuePair<MonoBehaviour, string>>();
		// the script whose OnGUI the loop is running
		internal static MonoBehaviour drawing;

		public static bool Button(Rect position, string text) { return false; }
		public static void Label(Rect position, string text, GUIStyle style) { labels.Add(new KeyValuePair<MonoBehaviour, string>(drawing, text)); }
	}

	[System.Serializable]
	public class GUIStyle { }
}
