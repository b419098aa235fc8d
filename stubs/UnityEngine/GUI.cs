// Stand-in for the Unity engine: UnityEngine.GUI, GUIUtility and GUIStyle, the immediate-mode debug GUI; nothing is drawn and no button is ever pressed.
using System;

namespace UnityEngine
{
	public static partial class GUI
	{
		public static Color backgroundColor { get; set; } = Color.white;

		public static bool Button(Rect position, string text) { return false; }
		// nothing is typed, so the text comes back as it was
		public static string TextField(Rect position, string text, int max_length) { return text; }
		public static void Label(Rect position, string text, GUIStyle style) { }
	}

	public static partial class GUIUtility
	{
		// the system's copy buffer, kept here as a plain value
		public static string systemCopyBuffer { get; set; } = "";
	}

	public partial class GUIStyle
	{
		public GUIStyleState normal { get; set; } = new GUIStyleState();
	}

	public partial class GUIStyleState
	{
		public Texture2D background { get; set; }
		public Color textColor { get; set; }
	}

	public enum FontStyle
	{
		Normal = 0,
		Bold = 1,
		Italic = 2,
		BoldAndItalic = 3,
	}
}
