// Stand-in for Unity's immediate-mode GUI (GUI, GUIStyle): it draws nothing and no control is ever clicked.
namespace UnityEngine
{
	public static class GUI
	{
		public static bool Button(Rect position, string text) { return false; }
		public static void Label(Rect position, string text, GUIStyle style) { }
	}

	[System.Serializable]
	public class GUIStyle { }
}
