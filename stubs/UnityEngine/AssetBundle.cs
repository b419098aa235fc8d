// Stand-in for the Unity engine: UnityEngine.AssetBundle, a blank bundle that holds no asset.
namespace UnityEngine
{
	public class AssetBundle : Object
	{
		public AssetBundleRequest LoadAllAssetsAsync()
		{
			var req = new AssetBundleRequest();
			req.Complete();
			return req;
		}
		public void Unload(bool unload_all_loaded_objects) { destroyed_ = true; }

		public static AssetBundleCreateRequest LoadFromFileAsync(string path)
		{
			var req = new AssetBundleCreateRequest { bundle_ = new AssetBundle { name = path } };
			req.Complete();
			return req;
		}
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object[] allAssets { get { return new Object[0]; } }
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		internal AssetBundle bundle_;
		public AssetBundle assetBundle { get { return bundle_; } }
	}
}
