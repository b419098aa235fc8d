// Stand-in for the Unity engine: UnityEngine.LayerMask, a set of layers, and the table of layer names.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public partial struct LayerMask
	{
		int mask_;	//!< one bit a layer

		public static implicit operator int(LayerMask mask) { return mask.mask_; }
		public static implicit operator LayerMask(int mask) { LayerMask m = new LayerMask(); m.mask_ = mask; return m; }

		// The project's layer table lives in its settings, which are not here: the engine's own layers keep
		// their numbers and every other name gets the next free user layer (8..31) the first time it is asked.
		static readonly List<string> names_ = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

		public static int NameToLayer(string layer_name)
		{
			if (string.IsNullOrEmpty(layer_name)) return -1;
			lock (names_) {
				int i = names_.IndexOf(layer_name);
				if (i >= 0) return i;
				if (names_.Count >= 32) return -1;
				names_.Add(layer_name);
				return names_.Count - 1;
			}
		}
	}
}
