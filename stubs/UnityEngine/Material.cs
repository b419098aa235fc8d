// Stand-in for the Unity engine: UnityEngine.Material and Shader, plain holders of a material's values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, object> values_ = new Dictionary<string, object>();

		public Shader shader { get; set; } = new Shader();
		public Texture mainTexture { get; set; }
		public int renderQueue { get; set; } = 2000;

		public void SetColor(string name, Color value) { values_[name] = value; }
		public void SetFloat(string name, float value) { values_[name] = value; }
	}

	public class Shader : Object
	{
	}
}
