// Stand-in for the Unity engine: UnityEngine.Renderer and its kinds, plain holders of what would be drawn.
using System;

namespace UnityEngine
{
	public partial class Renderer : Component
	{
		Material[] materials_ = new Material[0];

		public bool enabled { get; set; } = true;
		public Material[] sharedMaterials { get { return (Material[])materials_.Clone(); } set { materials_ = value ?? new Material[0]; } }
		// the engine gives each renderer its own copy of its materials once they are asked for; here a blank one when it has none
		public Material[] materials
		{
			get { if (materials_.Length == 0) materials_ = new Material[] { new Material() }; return (Material[])materials_.Clone(); }
			set { materials_ = value ?? new Material[0]; }
		}
		public Material material
		{
			get { return materials[0]; }
			set { if (materials_.Length == 0) materials_ = new Material[1]; materials_[0] = value; }
		}
	}

	public partial class MeshRenderer : Renderer
	{
	}

	public partial class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
	}
}
