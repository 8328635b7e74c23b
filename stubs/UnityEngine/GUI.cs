// Stand-in for the Unity engine's immediate-mode GUI (GUI, GUIStyle, GUISkin, GL, Gizmos): OnGUI is
// sent once a frame; nothing is drawn; GUI.Button answers true for the label a test "presses".
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyle { public string name; }

	public class GUISkin : Object
	{
		public GUIStyle GetStyle(string styleName) { return new GUIStyle { name = styleName }; }
	}

	public static class GUI
	{
		public static GUISkin skin;
		public static Color color = Color.white;
		// The label of the button a person presses during the next OnGUI; cleared after the frame.
		public static string pressed;
		// The labels and textures drawn in the last frame.
		public static readonly List<object> drawn = new List<object>();

		public static bool Button(Rect position, string text) { drawn.Add(text); return text == pressed; }
		public static void Label(Rect position, string text) { drawn.Add(text); }
		public static void Label(Rect position, string text, GUIStyle style) { drawn.Add(text); }
		public static void Label(Rect position, Texture image) { drawn.Add(image); }
		public static void DrawTexture(Rect position, Texture image) { drawn.Add(image); }
	}

	public static class GL
	{
		public static void InvalidateState() { }
	}

	public static class Gizmos
	{
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
