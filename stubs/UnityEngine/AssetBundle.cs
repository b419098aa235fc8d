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
					else if (class_name == "GameObject") obj = Model(GameObject.MakeAsset(asset.GetProperty("name").GetString()), asset);
					else
					{
						obj = ScriptableObject.CreateInstance(class_name);
						if (obj == null)
						{
							Debug.LogError("AssetBundle " + name + ": no ScriptableObject class " + class_name);
							continue;
						}
						Read(asset, obj);
					}
					obj.name = asset.GetProperty("name").GetString();
					assets_.Add(obj);
				}
			}
		}

		/// A model or prefab: a blank object with the components (class names) and the children ({"name", "components",
		/// "children"}) that the asset names.
		static GameObject Model(GameObject model, JsonElement part)
		{
			if (part.TryGetProperty("components", out JsonElement components))
				foreach (JsonElement component in components.EnumerateArray())
					EngineLoop.MakeComponent(model, ScriptableObject.FindType(component.GetString(), typeof(Component)));
			if (part.TryGetProperty("children", out JsonElement children))
				foreach (JsonElement child in children.EnumerateArray())
				{
					var made = new GameObject(child.GetProperty("name").GetString());
					made.transform.SetParent(model.transform, false);
					Model(made, child);
				}
			return model;
		}

		/// The asset's fields as JsonUtility reads them; a field holding another asset (a ScriptableObject, or a list of
		/// them) that the bundle keeps inline is that asset, read the same way.
		static void Read(JsonElement json, Object obj)
		{
			JsonUtility.FromJsonOverwrite(json.GetRawText(), obj);
			for (System.Type t = obj.GetType(); t != null && t != typeof(ScriptableObject); t = t.BaseType)
				foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
				{
					if ((!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) || !json.TryGetProperty(f.Name, out JsonElement value)) continue;
					System.Type ft = f.FieldType;
					bool list = ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>);
					System.Type element = list ? ft.GetGenericArguments()[0] : ft;
					if (!typeof(ScriptableObject).IsAssignableFrom(element)) continue;
					if (!list)
					{
						var one = ScriptableObject.CreateInstance(element);
						Read(value, one);
						f.SetValue(obj, one);
						continue;
					}
					var items = (System.Collections.IList)System.Activator.CreateInstance(ft);
					foreach (JsonElement item in value.EnumerateArray())
					{
						var one = ScriptableObject.CreateInstance(element);
						Read(item, one);
						items.Add(one);
					}
					f.SetValue(obj, items);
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
