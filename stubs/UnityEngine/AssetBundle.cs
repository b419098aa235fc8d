// Stand-in for the Unity engine: UnityEngine.AssetBundle — no bundle is shipped, so a bundle hands back blank
// placeholders of the asked type (see Resources).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		readonly Dictionary<(string, Type), Object> assets_ = new Dictionary<(string, Type), Object>();

		public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
		Object LoadAsset(string name, Type type)
		{
			var key = (name, type);
			if (!assets_.TryGetValue(key, out var asset) || !asset)
				assets_[key] = asset = Resources.Placeholder(type, name.Substring(name.LastIndexOf('/') + 1));
			return asset;
		}
		public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return LoadAssetAsync(name, typeof(T)); }
		AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			var req = new AssetBundleRequest { asset_ = LoadAsset(name, type) };
			req.Complete();
			return req;
		}
		public void Unload(bool unload_all_loaded_objects) { destroyed_ = true; }

		public static AssetBundle LoadFromFile(string path) { return new AssetBundle { name = path }; }
		public static AssetBundleCreateRequest LoadFromFileAsync(string path) { return AssetBundleCreateRequest.Done(LoadFromFile(path)); }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		internal Object asset_;
		public Object asset { get { return asset_; } }
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		AssetBundle bundle_;
		public AssetBundle assetBundle { get { return bundle_; } }
		internal static AssetBundleCreateRequest Done(AssetBundle bundle)
		{
			var req = new AssetBundleCreateRequest { bundle_ = bundle };
			req.Complete();
			return req;
		}
	}
}
