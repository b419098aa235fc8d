/*
 * Collects Lua script text into lua_list_ as MenuLuaData entries named "tag/asset name". It reads
 * two tags: the fixed "menubase" and asset_data_name_. LoadLuaAssetBundle stores the callback and
 * the game systems, then calls LoadLua, which reads both tags synchronously from the Lua file
 * system and invokes the callback. The LoadAssetBundle coroutine loads the same two names as asset
 * bundles instead, hands each one to LoadAssetCallBack, and invokes the callback once both have
 * ended. Entries are appended, so loading twice duplicates them, until OnDestory empties the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class MenuLuaScriptLoader : MonoBehaviour
{
	public const float kFadeSpeed = 2.0f;

	protected System.Action callback_;
	protected AssetsDataLoad assets_data_load_ = null;
	protected GameSystem game_system_ = null;

	[SerializeField]
	public List<MenuLuaData> lua_list_ = new List<MenuLuaData>();

	[SerializeField]
	protected string asset_data_path_ = string.Empty;
	[SerializeField]
	protected string asset_data_name_ = string.Empty;
	 
	public void LoadLuaAssetBundle(System.Action callback = null)
	{
		callback_ = callback;
		game_system_ = GameSystem.instance;
		assets_data_load_ = game_system_.assets_data_load;
		LoadLua();
	}

	private void LoadLua()
	{
		LuaFileSystem file_system = game_system_.lua_file_system;
		string tag = string.Empty;
		tag = "menubase";
		// A tag is read only when the file system reports it exists, and a null list is skipped.
		// The callback still runs if neither tag produced any entries.
		if (file_system.IsTag(tag) == true)
		{
			List<TextAsset> ta_list = file_system.ReadTag(tag);
			if (ta_list != null)
			{
				foreach (var ta in ta_list)
				{
					MenuLuaData lua_data = new MenuLuaData();
					lua_data.name = tag + '/' + ta.name;
					lua_data.text = ta.text;
					lua_list_.Add(lua_data);
				}
			}
		}

		tag = asset_data_name_;
		if (file_system.IsTag(tag) == true)
		{
			List<TextAsset> ta_list = file_system.ReadTag(tag);
			if (ta_list != null)
			{
				foreach (var ta in ta_list)
				{
					MenuLuaData lua_data = new MenuLuaData();
					lua_data.name = tag + '/' + ta.name;
					lua_data.text = ta.text;
					lua_list_.Add(lua_data);
				}
			}
		}

		if (callback_ != null)
		{
			callback_();
		}
	}

	IEnumerator LoadAssetBundle()
	{
		AssetsDataLoad.AssetsData[] data_list = new AssetsDataLoad.AssetsData[]
			{
				new AssetsDataLoad.AssetsData
				{
					path = asset_data_path_,						//パス
					name = "menubase",								//名前
					is_platform = true,								//丸ごと扱うかどうか
					callback = LoadAssetCallBack,					//コールバック
					is_end = false,									//終了フラグ
				},

				new AssetsDataLoad.AssetsData
				{
					path = asset_data_path_,
					name = asset_data_name_,
					is_platform = true,
					callback = LoadAssetCallBack,
					is_end = false,
				},
			};

		foreach (var data in data_list)
		{
			StartCoroutine(assets_data_load_.loadAsset(data));
		}

		// Yields one frame after starting both loads, before polling begins.
		yield return null;

		// Waits until every load has set is_end, so the callback runs only once both bundles have
		// been processed.
		while (true)
		{
			bool is_end = true;
			foreach (var data in data_list)
			{
				if (data.is_end == false)
				{
					is_end = false;
				}
			}

			if (is_end == true)
			{
				break;
			}
			yield return null;
		}

		if (callback_ != null)
		{
			callback_();
		}
	}

	protected void LoadAssetCallBack(AssetsDataLoad.AssetsData in_data)
	{
		foreach (TextAsset ta in in_data.assets_list)
		{
			MenuLuaData lua_data = new MenuLuaData();
			lua_data.text = string.Copy(ta.text);
			lua_data.name = string.Copy(in_data.name + '/' + ta.name);
			lua_list_.Add(lua_data);
		}

		// Each script is also written under the deployed assets path in a folder named after the
		// bundle, but only if that file is absent, so existing deployed files are kept.
		string path = UtilityIO.getDeployedAssetsPath() + in_data.name + '/';
		foreach (TextAsset ta in in_data.assets_list)
		{
			if (false == UtilityIO.File.IsExists(path + ta.name))
			{
				UtilityIO.File.Write.Text(path, ta.name, ta.text);
			}
		}
	}

	public void OnDestory()
	{
		lua_list_.Clear();
	}
}

public class MenuLuaData
{
	public string text;
	public string name;

}
