// Stand-in for the Unity engine: UnityEngine.Resources, handing back blank placeholders of the asked type.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// No art or prefab is shipped: a load hands back a blank placeholder of the asked type (a prefab is an object
	/// outside the scene, its serialized fields filled with placeholders).
	public static class Resources
	{
		static readonly Dictionary<(string, Type), Object> loaded_ = new Dictionary<(string, Type), Object>();

		public static Object Load(string path) { return Load(path, typeof(GameObject)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		static Object Load(string path, Type type)
		{
			var key = (path, type);
			if (!loaded_.TryGetValue(key, out var asset) || !asset)
				loaded_[key] = asset = Placeholder(type, path.Substring(path.LastIndexOf('/') + 1));
			return asset;
		}
		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(GameObject)); }
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
		static ResourceRequest LoadAsync(string path, Type type)
		{
			var req = new ResourceRequest { asset_ = Load(path, type) };
			req.Complete();
			return req;
		}
		public static void UnloadAsset(Object asset) { }
		public static AsyncOperation UnloadUnusedAssets()
		{
			var op = new AsyncOperation();
			op.Complete();
			return op;
		}

		/// A blank object of the asked type: a prefab (an object kept out of the scene) for a GameObject or component.
		internal static Object Placeholder(Type type, string name)
		{
			if (type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type))
			{
				var go = GameObject.MakeAsset(name);
				if (type == typeof(GameObject) || type == typeof(Object)) return go;
				return EngineLoop.MakeComponent(go, type);
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type)) return ScriptableObject.CreateInstance(type);
			if (type.IsAbstract) return null;
			Object obj;
			try { obj = (Object)Activator.CreateInstance(type, true); }
			catch (MissingMethodException) { obj = (Object)RuntimeHelpers.GetUninitializedObject(type); }
			obj.name = name;
			return obj;
		}

		internal static void Reset() { loaded_.Clear(); }
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object asset_;
		public Object asset { get { return asset_; } }
	}
}
