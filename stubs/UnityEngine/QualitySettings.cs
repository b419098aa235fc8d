// Stand-in for the Unity engine: UnityEngine.QualitySettings, the chosen quality level kept as a plain value.
using System;

namespace UnityEngine
{
	public static partial class QualitySettings
	{
		static int level_;

		public static void SetQualityLevel(int index) { level_ = index; }
	}
}
