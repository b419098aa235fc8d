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
			var t = FindType(class_name, typeof(ScriptableObject));
			return t == null ? null : CreateInstance(t);
		}

		/// The loaded class of that name (short or full) that derives from base_type, or null.
		internal static Type FindType(string class_name, Type base_type)
		{
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
				foreach (var t in asm.GetTypes())
					if ((t.Name == class_name || t.FullName == class_name) && base_type.IsAssignableFrom(t)) return t;
			return null;
		}
	}
}
