// Stand-in for UnityEngine.Input: keys and mouse clicks are typed on the host (PressKey, Click); a key goes down in
// the next frame and up in the frame after, a click moves the pointer at once and presses its button in the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		// key name ("q", "1", "up", "[+]") -> the frame it goes down in
		static readonly Dictionary<string, int> downFrame = new Dictionary<string, int>();

		/// <summary>Presses and releases a key by its Unity name: down in the next frame, up in the one after.</summary>
		public static void PressKey(string name) { downFrame[name] = Time.frameCount + 1; }
		static Vector3 pointer;
		static int clickButton, clickFrame = -10;

		/// <summary>Moves the pointer to a screen position (pixels from the bottom left) and presses a mouse button (0 left, 1 right) in the next frame.</summary>
		public static void Click(Vector3 position, int button) { pointer = position; clickButton = button; clickFrame = Time.frameCount + 1; }
		internal static void Reset() { downFrame.Clear(); pointer = Vector3.zero; clickFrame = -10; }

		static int Down(string name) { int f; return downFrame.TryGetValue(name, out f) ? f : -10; }
		static string Name(KeyCode key)
		{
			switch (key)
			{
				case KeyCode.UpArrow: return "up";
				case KeyCode.DownArrow: return "down";
				case KeyCode.LeftArrow: return "left";
				case KeyCode.RightArrow: return "right";
				case KeyCode.KeypadPlus: return "[+]";
				case KeyCode.KeypadMinus: return "[-]";
				default: return ((char)key).ToString();
			}
		}

		public static Vector3 mousePosition { get { return pointer; } }
		public static bool GetKey(KeyCode key) { return GetKey(Name(key)); }
		public static bool GetKey(string name) { return Down(name) == Time.frameCount; }
		public static bool GetKeyDown(KeyCode key) { return GetKeyDown(Name(key)); }
		public static bool GetKeyDown(string name) { return Down(name) == Time.frameCount; }
		public static bool GetKeyUp(KeyCode key) { return GetKeyUp(Name(key)); }
		public static bool GetKeyUp(string name) { return Down(name) + 1 == Time.frameCount; }
		public static bool GetMouseButtonDown(int button) { return button == clickButton && clickFrame == Time.frameCount; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}
}
