// Stand-in for the Unity engine: UnityEngine.Handheld, a device's own features; a desktop plays no full-screen movie.
using System;

namespace UnityEngine
{
	public static partial class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color background, FullScreenMovieControlMode mode) { return false; }
	}

	public enum FullScreenMovieControlMode
	{
		Full = 0,
		Minimal = 1,
		CancelOnInput = 2,
		Hidden = 3,
	}
}
