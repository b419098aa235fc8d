// Stand-in for the Unity engine: UnityEngine.Mesh, a plain holder of a mesh's arrays.
using System;

namespace UnityEngine
{
	public partial class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Vector2[] uv2 { get; set; } = new Vector2[0];
	}
}
