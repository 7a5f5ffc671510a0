// Stand-in of the Unity engine's immediate-mode GUI (GUI, GUILayout, GUIStyle): labels and buttons
// drawn in the last OnGUI pass are listed, and a button is pressed when the host clicks its label
// (the n-th button drawn with that label, the first by default).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[System.Serializable]
	public class GUIStyle { }
	public sealed class GUILayoutOption { }

	public static class GUI
	{
		static List<string> lClicks = new List<string>();
		static List<string> lClicksNow = new List<string>();
		static List<string> lDrawing = new List<string>();
		public static List<string> DrawnTexts = new List<string>();

		public static void ClickButton(string strLabel, int iNth = 1) { lClicks.Add(iNth + " " + strLabel); }

		internal static void BeginPass()
		{
			lDrawing = new List<string>();
			lClicksNow = lClicks;
			lClicks = new List<string>();
		}

		internal static void EndPass() { DrawnTexts = lDrawing; }

		internal static void Reset()
		{
			lClicks.Clear(); lClicksNow.Clear(); lDrawing.Clear();
			DrawnTexts = new List<string>();
		}

		internal static bool DrawButton(string strText)
		{
			lDrawing.Add(strText);
			return lClicksNow.Remove(lDrawing.Count(s => s == strText) + " " + strText);
		}

		public static void Label(Rect position, string strText, GUIStyle style) { lDrawing.Add(strText); }
	}

	public static class GUILayout
	{
		public static bool Button(string strText, params GUILayoutOption[] options) { return GUI.DrawButton(strText); }
		public static GUILayoutOption Width(float fWidth) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float fHeight) { return new GUILayoutOption(); }
		public static void FlexibleSpace() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
	}
}
