// Stand-in for the Unity engine: UnityEngine.Material and Shader, plain holders of a material's values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Material : Object
	{
		readonly Dictionary<string, object> values_ = new Dictionary<string, object>();

		public Shader shader { get; set; } = new Shader();
		public Texture mainTexture { get; set; }
		public int renderQueue { get; set; } = 2000;

		public void SetColor(string name, Color value) { values_[name] = value; }
		public void SetFloat(string name, float value) { values_[name] = value; }
	}

	// The shaders are engine assets that are not here: one that is asked for by name is a blank one of that name.
	public partial class Shader : Object
	{
		static readonly Dictionary<string, Shader> found_ = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			lock (found_) {
				Shader shader;
				if (!found_.TryGetValue(name, out shader)) found_[name] = shader = new Shader { name = name };
				return shader;
			}
		}
	}
}
