// Stand-in for the Unity engine: UnityEngine.TouchScreenKeyboard, a device's on-screen keyboard; a desktop has none, so one that is opened closes at once with its text untouched.
using System;

namespace UnityEngine
{
	public partial class TouchScreenKeyboard
	{
		TouchScreenKeyboard(string text) { this.text = text; }

		public static bool visible { get { return false; } }

		public string text { get; set; }
		public bool done { get { return true; } }
		public bool wasCanceled { get { return true; } }

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboard_type) { return new TouchScreenKeyboard(text); }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboard_type, bool autocorrection, bool multiline, bool secure, bool alert, string placeholder) { return new TouchScreenKeyboard(text); }
	}

	public enum TouchScreenKeyboardType
	{
		Default = 0,
		NamePhonePad = 6,
	}
}
