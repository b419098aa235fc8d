// Stand-in for the Unity engine: UnityEngine.ScriptableObject, a data object outside the scene.
using System;

namespace UnityEngine
{
	public partial class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			Serialized.FillValues(so);
			foreach (var message in new[] { "Awake", "OnEnable" })
			{
				var m = EngineLoop.FindMethod(type, message, null);
				if (m != null && m.GetParameters().Length == 0) EngineLoop.Call(so, m, null);
			}
			return so;
		}
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(string class_name)
		{
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
				foreach (var t in asm.GetTypes())
					if (t.Name == class_name && typeof(ScriptableObject).IsAssignableFrom(t)) return CreateInstance(t);
			return null;
		}
	}
}
