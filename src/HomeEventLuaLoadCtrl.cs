/*
 * Creates the Lua controller's script and fills it from downloaded text. load gives event_lua_ a
 * fresh QuestEventLua with a new, initialised LuaScript. DownloadLuaCoroutine then requests the
 * common script and the named event script, and the callbacks pass common text to CreateLua and
 * event text to InitLua. It polls every frame until all requests report is_end, after which this
 * class raises its own is_end.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class HomeEventLuaLoadCtrl: MonoBehaviour
{
	//! ロード状態取得.
	public bool is_end { get { return this.is_end_; } }

	//! 終了フラグ.
	private bool is_end_ = false;

	//! 委譲用引数.
	public class Argument : AssetsDataLoad.AssetsArgument
	{
		public QuestEventLua lua;
	};

	[SerializeField]
	private HomeEventLuaControl event_lua_;

	//! 指示
	public void load(string in_lua_name)
	{
		StartCoroutine(loadCoroutine(in_lua_name));
	}

	//! ダウンロードコルーチン.
	private IEnumerator downloadCoroutine(string in_lua_name)
	{
		this.is_end_  = false;
		yield return StartCoroutine(this.DownloadLuaCoroutine(in_lua_name, false));

		this.is_end_ = true;

		yield break;
	}

	//! ロードコルーチン.
	private IEnumerator loadCoroutine(string in_lua_name)
	{
		this.is_end_ = false;

		// The old QuestEventLua is dropped, so the download callbacks fill this new instance.
		event_lua_.quest_event_lua = new QuestEventLua ();
		event_lua_.quest_event_lua.lua_script = new LuaScript();
		event_lua_.quest_event_lua.lua_script.Init();

		yield return StartCoroutine(this.DownloadLuaCoroutine(in_lua_name));

		this.is_end_ = true;

		yield return null;
	}

	//! データをダウンロードします。
	public IEnumerator DownloadLuaCoroutine(string in_lua_name, bool common_load = true)
	{
		// 初期化しています。
		AssetsDataLoad assets_data_load = GameSystem.instance.assets_data_load as AssetsDataLoad;

		// ロードリストを初期化しています。
		List<AssetsDataLoad.AssetsData> data_list = new List<AssetsDataLoad.AssetsData> ();

		// With common_load true both scripts are requested, e.g. in_lua_name "room" gives
		// data/quest/quest_common.txt and data/home/event/room.txt. With false, only the event
		// file is requested, without a callback.
		if (common_load == true)
		{
			// 共通LUAデータを作成しています。
			data_list.Add (
				new AssetsDataLoad.AssetsData ()
				{
					path           = "data/quest/",
					name           = "quest_common.txt",  
					is_platform    = false,
					callback       = this.CreateCommonLuaText,
					loadcall       = assets_data_load.loadText,
				}
			);
			// LUAデータを作成しています。
			data_list.Add (
				new AssetsDataLoad.AssetsData ()
				{
					path           = "data/home/event/",
					name           = in_lua_name + ".txt",
					is_platform    = false,
					callback       = this.CreateLuaText,
					loadcall       = assets_data_load.loadText,
				}
			);
		}
		else
		{
			// LUAデータを作成しています。
			data_list.Add (
				new AssetsDataLoad.AssetsData ()
				{
					path           = "data/home/event/",
					name           = in_lua_name + ".txt",
					is_platform    = false,
					loadcall       = assets_data_load.loadText,
				}
			);
		}

		// データを読み込んでいます。
		foreach (var data in data_list)
		{
			// All requests start together here; completion is checked only in the loop below.
			this.StartCoroutine(data.loadcall(data));
		}

		// １フレーム待ちます。
		yield return null;

		// After one frame, every request's is_end is checked each frame, and the loop ends once
		// none is still pending.
		while (true)
		{
			bool is_end = true;

			// データが完了しているかチェックしています。
			foreach (var data in data_list)
			{
				if (data.is_end == false)
				{
					is_end = false;
				}
			}

			// 終了していたら抜けます。
			if (is_end == true)
				break;

			yield return null;
		}

		yield break;
	}

	//! 共通LUA作成関数.
	public void CreateCommonLuaText(AssetsDataLoad.AssetsData in_data)
	{
		event_lua_.CreateLua(in_data);
	}

	//! ダミー.
	public void dummy(AssetsDataLoad.AssetsData in_data)
	{
	}

	//! LUA作成関数.
	public void CreateLuaText(AssetsDataLoad.AssetsData in_data)
	{
		event_lua_.InitLua (in_data.text);
	}

	//! LUA作成関数.
	public void CreateLuaAsste(AssetsDataLoad.AssetsData in_data)
	{
		// The loaded asset's ToString form is used as the script text.
		event_lua_.InitLua (in_data.assets.ToString ());
	}
}
