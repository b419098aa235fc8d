// Stand-in for the Unity engine: UnityEngine.LayerMask, a bit set of layers, and the table of layer names.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public struct LayerMask
	{
		int mask_;

		public int value { get { return mask_; } set { mask_ = value; } }

		public static implicit operator int(LayerMask mask) { return mask.mask_; }
		public static implicit operator LayerMask(int mask) { LayerMask m = new LayerMask(); m.mask_ = mask; return m; }

		// The project's layer table lives in its settings, which are not here: the engine's own layers keep
		// their numbers and every other name gets the next free user layer (8..31) the first time it is asked.
		static readonly List<string> names_ = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

		public static int NameToLayer(string layer_name)
		{
			lock (names_) {
				int i = names_.IndexOf(layer_name);
				if (i >= 0 && layer_name != "") return i;
				if (string.IsNullOrEmpty(layer_name) || names_.Count >= 32) return -1;
				names_.Add(layer_name);
				return names_.Count - 1;
			}
		}

		public static string LayerToName(int layer)
		{
			lock (names_) return layer >= 0 && layer < names_.Count ? names_[layer] : "";
		}
	}
}
