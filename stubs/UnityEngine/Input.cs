// Stand-in of the Unity engine's Input: keys, mouse buttons, axes and pointer position, set by the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32,
		KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		JoystickButton0 = 330, JoystickButton1 = 331, JoystickButton2 = 332,
		Joystick1Button0 = 350, Joystick1Button1 = 351, Joystick1Button2 = 352
	}

	// The host sets what is held; a press shows as Down in the next frame (even when released
	// again before it), a release as Up in the frame after the key was last seen held.
	public static class Input
	{
		static HashSet<int> setHeld = new HashSet<int>(), setPressed = new HashSet<int>();
		static HashSet<int> setFrameHeld = new HashSet<int>(), setFrameDown = new HashSet<int>(), setFrameUp = new HashSet<int>();
		static Dictionary<string, float> dictAxes = new Dictionary<string, float>();
		public static Vector3 mousePosition;
		const int MOUSE = 100000;

		public static void SetKey(KeyCode eKey, bool bDown) { Set((int)eKey, bDown); }
		public static void SetMouseButton(int iButton, bool bDown) { Set(MOUSE + iButton, bDown); }
		public static void SetAxis(string strAxis, float fValue) { dictAxes[strAxis] = fValue; }

		static void Set(int iCode, bool bDown)
		{
			if (bDown) { setHeld.Add(iCode); setPressed.Add(iCode); }
			else setHeld.Remove(iCode);
		}

		internal static void BeginFrame()
		{
			var held = new HashSet<int>(setHeld);
			held.UnionWith(setPressed);
			setFrameDown = setPressed;
			setPressed = new HashSet<int>();
			setFrameUp = new HashSet<int>(setFrameHeld);
			setFrameUp.ExceptWith(held);
			setFrameHeld = held;
		}

		internal static void Reset()
		{
			setHeld.Clear(); setPressed.Clear(); setFrameHeld.Clear(); setFrameDown.Clear(); setFrameUp.Clear();
			dictAxes.Clear();
			mousePosition = Vector3.zero;
		}

		public static bool GetKeyDown(KeyCode eKey) { return setFrameDown.Contains((int)eKey); }
		public static bool GetKeyUp(KeyCode eKey) { return setFrameUp.Contains((int)eKey); }
		public static bool GetMouseButtonDown(int iButton) { return setFrameDown.Contains(MOUSE + iButton); }
		public static bool GetMouseButtonUp(int iButton) { return setFrameUp.Contains(MOUSE + iButton); }
		public static float GetAxis(string strAxis) { return dictAxes.TryGetValue(strAxis, out float f) ? f : 0f; }
	}
}
