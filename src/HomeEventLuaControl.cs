/*
 * Runs a home event's Lua script, held in a QuestEventLua, through the stages make, download,
 * load, init, play and end. InitLua does the setup in order: it loads and runs the event script
 * text, opens the adv and scene command libraries, stores references to the script's stage
 * functions, wires both command sets to this controller and to the adventure main's controllers,
 * and then initialises the script. Each stage coroutine calls its stored function once per frame
 * until it returns true, then sets that stage's flag. make, download, load and play each stop a
 * running copy of their own stage before restarting it, and end stops all of them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniLua;

public class HomeEventLuaControl : LuaScriptCtrl
{
	//! ロード状態取得.
	public bool is_make { get { return is_make_; } }
	public bool is_load { get { return is_load_; } }
	public bool is_play { get { return is_play_; } }
	public bool is_end { get { return is_end_; } }

	//! ロードフラグ.
	private bool is_make_ = false;
	private bool is_load_ = false;
	private bool is_play_ = false;
	private bool is_end_ = false;

	//! lua
	public QuestEventLua quest_event_lua { get { return quest_event_lua_; } set{ this.quest_event_lua_ = value; } }
	/// <summary>
	/// HomeEventLuaLoadCtrl replaces this instance before each load, so the function references
	/// stored by InitLua belong to whichever instance was current when it ran.
	/// </summary>
	private QuestEventLua quest_event_lua_ = new QuestEventLua();

	public HomeAdvMain adventure_main { set { this.adventure_main_ = value; } }
	/// <summary>
	/// InitLua and playCoroutine read this without a null check, so it must be set through the
	/// setter before either runs.
	/// </summary>
	private HomeAdvMain adventure_main_;

	private IEnumerator makeEnumerator_;
	private IEnumerator downloadEnumerator_;
	private IEnumerator loadEnumerator_;
	private IEnumerator playEnumerator_;
	private IEnumerator endEnumerator_;

	//! make
	private IEnumerator makeCoroutine()
	{
		this.is_make_ = false;

		while (true)
		{
			// The Lua function is called again every frame and signals completion by returning
			// true. One that never returns true keeps is_make false indefinitely.
			if (quest_event_lua_.lua_script.CallMethod(quest_event_lua_.ref_quest_event_make) == true)
				break;

			yield return null;
		}
		this.makeEnumerator_ = null;

		this.is_make_ = true;

		yield break;
	}
	//! download
	private IEnumerator downloadCoroutine()
	{
		// Download and load share is_load_, so a load started after a download clears the flag
		// again.
		this.is_load_ = false;

		while (true)
		{
			if (quest_event_lua_.lua_script.CallMethod(quest_event_lua_.ref_quest_event_download) == true)
				break;

			yield return null;
		}

		this.is_load_ = true;

		yield break;
	}
	//! load
	private IEnumerator loadCoroutine()
	{
		this.is_load_ = false;

		while (true)
		{
			if (quest_event_lua_.lua_script.CallMethod(quest_event_lua_.ref_quest_event_load) == true)
				break;

			yield return null;
		}

		// This marks the QuestEventLua itself as loaded, in addition to this controller's own
		// flag.
		quest_event_lua_.is_load = true;

		this.loadEnumerator_ = null;

		this.is_load_ = true;

		yield break;
	}
	//! play
	private IEnumerator playCoroutine()
	{
		this.is_play_ = false;

		// The message control is captured once, so skip mode is read from the same object for the
		// whole loop.
		var message_ctrl = this.adventure_main_.message_ctrl;

		while (true)
		{
			// Each frame runs one call of quest_event_loop before checking skip, so a frame that
			// ends the loop by skipping still executes the script once.
			if (quest_event_lua_.lua_script.CallMethod(quest_event_lua_.ref_quest_event_loop) == true)
				break;

			//! スキップ.
			if (message_ctrl.is_skip == true)
				break;

			yield return null;
		}
		this.playEnumerator_ = null;

		this.is_play_ = true;

		yield break;
	}
	//! End
	private IEnumerator endCoroutine()
	{
		this.is_end_ = false;

		// The coroutine waits a single frame, so is_end turns true on the frame after end() is
		// called.
		yield return null;

		this.endEnumerator_ = null;

		this.is_end_ = true;

		yield break;
	}

	//! LUA作成関数.
	public void CreateLua(AssetsDataLoad.AssetsData in_data)
	{
		// This is used for the common script: its text is loaded and run, but no libraries are
		// opened and no stage functions are stored.
		quest_event_lua_.lua_script.LoadLua (in_data.text);
		quest_event_lua_.lua_script.CallLua ();
	}

	public void InitLua(string in_lua_text)
	{
		quest_event_lua_.lua_script.LoadLua (in_lua_text);
		quest_event_lua_.lua_script.CallLua ();
		quest_event_lua_.adv_command_data.screen_no = 0;
		quest_event_lua_.scene_command_data.screen_no = 0;
		quest_event_lua_.lua_script.OpenLibs("adv", quest_event_lua_.adv_command_data.OpenLib);
		quest_event_lua_.lua_script.OpenLibs("scene", quest_event_lua_.scene_command_data.OpenLib);
		// Stage functions are looked up here by name, and the stage coroutines call only these
		// stored references.
		quest_event_lua_.ref_quest_event_make = quest_event_lua_.lua_script.StoreMethod("quest_event_make");
		quest_event_lua_.ref_quest_event_download = quest_event_lua_.lua_script.StoreMethod("quest_event_download");
		quest_event_lua_.ref_quest_event_load = quest_event_lua_.lua_script.StoreMethod("quest_event_load");
		quest_event_lua_.ref_quest_event_init = quest_event_lua_.lua_script.StoreMethod("set_lottery_index");
		quest_event_lua_.ref_quest_event_loop = quest_event_lua_.lua_script.StoreMethod("quest_event_loop");
		quest_event_lua_.adv_command_data.lua_ctrl = this;
		quest_event_lua_.adv_command_data.adventure_ctrl = adventure_main_.adv_ctrl;
		quest_event_lua_.scene_command_data.lua_ctrl = this;
		quest_event_lua_.scene_command_data.scene_ctrl = adventure_main_.home_scene_ctrl;
		quest_event_lua_.lua_script.InitLua();
	}

	//! make指示.
	public void make()
	{
		//! 開始.
		this.DebugLog ("HomeEventLuaControl.make");
		// Stopping the previous enumerator first keeps at most one make loop calling the Lua
		// function each frame.
		if (this.makeEnumerator_ != null)
		{
			StopCoroutine(makeEnumerator_);
			this.makeEnumerator_ = null;
		}
		this.makeEnumerator_ = this.makeCoroutine ();
		StartCoroutine(makeEnumerator_);
	}
	//! download指示.
	public void download()
	{
		//! 開始.
		this.DebugLog ("HomeEventLuaControl.download");
		if (this.downloadEnumerator_ != null)
		{
			StopCoroutine(downloadEnumerator_);
			this.downloadEnumerator_ = null;
		}
		this.downloadEnumerator_ = this.downloadCoroutine ();
		StartCoroutine(downloadEnumerator_);
	}
	//! load指示.
	public void load()
	{
		//! 開始.
		this.DebugLog ("HomeEventLuaControl.load");
		if (this.loadEnumerator_ != null)
		{
			StopCoroutine(loadEnumerator_);
			this.loadEnumerator_ = null;
		}
		this.loadEnumerator_ = this.loadCoroutine ();
		StartCoroutine(loadEnumerator_);
	}
	//! init指示.
	public void init(int lottery_index)
	{
		//! 開始.
		this.DebugLog ("HomeEventLuaControl.init:" + lottery_index);
		List<string> method_param;
		// The index is passed as its decimal string, e.g. 3 becomes the single argument "3" to
		// set_lottery_index. The call is made once, with no polling.
		method_param = new List<string>(){lottery_index.ToString()};
		quest_event_lua_.lua_script.CallMethod(quest_event_lua_.ref_quest_event_init, method_param);
	}
	//! play指示.
	public void play()
	{
		//! 開始.
		this.DebugLog ("HomeEventLuaControl.play");
		if (this.playEnumerator_ != null)
		{
			StopCoroutine(playEnumerator_);
			this.playEnumerator_ = null;
		}
		this.playEnumerator_ = this.playCoroutine ();
		StartCoroutine(playEnumerator_);
	}
	//! End
	public void end()
	{
		//! 開始.
		this.DebugLog ("HomeEventLuaControl.end");

		//! コルーチン停止.
		if (this.endEnumerator_ != null)
		{
			StopCoroutine(endEnumerator_);
			this.endEnumerator_ = null;
		}
		// Stopped stage coroutines never reach the line that sets their flag, so an interrupted
		// stage keeps the flag false that it set when it started.
		this.endEnumerator_ = this.endCoroutine ();
		StartCoroutine(endEnumerator_);

		if (this.makeEnumerator_ != null)
		{
			StopCoroutine(makeEnumerator_);
			this.makeEnumerator_ = null;
		}

		if (this.downloadEnumerator_ != null)
		{
			StopCoroutine(downloadEnumerator_);
			this.downloadEnumerator_ = null;
		}

		if (this.loadEnumerator_ != null)
		{
			StopCoroutine(loadEnumerator_);
			this.loadEnumerator_ = null;
		}

		if (this.playEnumerator_ != null)
		{
			StopCoroutine(playEnumerator_);
			this.playEnumerator_ = null;
		}
	}

	//! ログ.
	private void DebugLog(string in_text)
	{
	}
}
