// Stand-in for the Unity engine: UnityEngine.AssetBundle, read from a plain file of its own format that names each asset.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// A bundle file is the JSON {"assets": [asset, ...]}, each asset {"class": C, "name": N, ...}: C TextAsset is a text
	/// asset of its "text", any other C a ScriptableObject of the class of that name, its serialized fields set from the
	/// asset's other members as JsonUtility reads them. An empty or unknown file (art, sound) is a bundle with no assets.
	/// </summary>
	public class AssetBundle : Object
	{
		readonly List<Object> assets_ = new List<Object>();

		public AssetBundleRequest LoadAllAssetsAsync()
		{
			var req = new AssetBundleRequest { assets_ = assets_.ToArray() };
			req.Complete();
			return req;
		}
		public void Unload(bool unload_all_loaded_objects) { destroyed_ = true; }

		public static AssetBundleCreateRequest LoadFromFileAsync(string path)
		{
			var bundle = new AssetBundle { name = path };
			if (File.Exists(path)) bundle.Read(File.ReadAllBytes(path));
			var req = new AssetBundleCreateRequest { bundle_ = bundle };
			req.Complete();
			return req;
		}

		void Read(byte[] data)
		{
			JsonDocument doc;
			try { doc = JsonDocument.Parse(data); }
			catch (JsonException) { return; }
			using (doc)
			{
				if (doc.RootElement.ValueKind != JsonValueKind.Object || !doc.RootElement.TryGetProperty("assets", out JsonElement assets)) return;
				foreach (JsonElement asset in assets.EnumerateArray())
				{
					string class_name = asset.GetProperty("class").GetString();
					Object obj;
					if (class_name == "TextAsset") obj = new TextAsset(asset.GetProperty("text").GetString());
					else
					{
						obj = ScriptableObject.CreateInstance(class_name);
						if (obj == null)
						{
							Debug.LogError("AssetBundle " + name + ": no ScriptableObject class " + class_name);
							continue;
						}
						JsonUtility.FromJsonOverwrite(asset.GetRawText(), obj);
					}
					obj.name = asset.GetProperty("name").GetString();
					assets_.Add(obj);
				}
			}
		}
	}

	public class AssetBundleRequest : AsyncOperation
	{
		internal Object[] assets_;
		public Object[] allAssets { get { return assets_; } }
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		internal AssetBundle bundle_;
		public AssetBundle assetBundle { get { return bundle_; } }
	}
}
