// Stand-in for the Unity engine: UnityEngine.TouchScreenKeyboard, a device's on-screen keyboard; a desktop has none, so one that is opened closes at once with its text untouched, unless the player has typed a text for it (typed_: stubs/Player's type line), which it closes with, done.
using System;

namespace UnityEngine
{
	public partial class TouchScreenKeyboard
	{
		TouchScreenKeyboard(string text)
		{
			this.text = typed_ ?? text;
			wasCanceled = typed_ == null;
		}

		/// What the player types on a keyboard that opens now (stubs/Player and tests set it), or null: none typed.
		public static string typed_ = null;

		public static bool visible { get { return false; } }

		public string text { get; set; }
		public bool done { get { return true; } }
		public bool wasCanceled { get; private set; }

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboard_type) { return new TouchScreenKeyboard(text); }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboard_type, bool autocorrection, bool multiline, bool secure, bool alert, string placeholder) { return new TouchScreenKeyboard(text); }
	}

	public enum TouchScreenKeyboardType
	{
		Default = 0,
		NamePhonePad = 6,
	}
}
