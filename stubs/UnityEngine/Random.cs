// Stand-in for the Unity engine: UnityEngine.Random, the engine's random numbers.
using System;

namespace UnityEngine
{
	public static partial class Random
	{
		static System.Random random_ = new System.Random();

		// min inclusive, max exclusive; min when the range is empty
		public static int Range(int min, int max) { return max <= min ? min : random_.Next(min, max); }
		// min and max both inclusive
		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static float value { get { return (float)random_.Next(0, 16777217) / 16777216f; } }
		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true) {
					Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (p.sqrMagnitude <= 1f) return p;
				}
			}
		}
	}
}
