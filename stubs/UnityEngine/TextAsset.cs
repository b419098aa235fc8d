// Stand-in for the Unity engine: UnityEngine.TextAsset, a text asset.
using System;

namespace UnityEngine
{
	public partial class TextAsset : Object
	{
		public TextAsset() : this("") { }
		public TextAsset(string text) { this.text = text; }

		public string text { get; }
	}
}
