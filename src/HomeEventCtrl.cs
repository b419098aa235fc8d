/*
 * Drives a home event's Lua script stage by stage for outside callers that poll its flags. Each
 * public instruction logs through the empty SetLog hook and starts a coroutine that does four
 * things in order: it clears the stage's flag, triggers the matching step, polls that controller's
 * completion flag once per frame, and then sets its own flag. Script loading goes to
 * event_lua_load_ctrl_ and every other step goes to event_lua_ctrl_. Nothing here enforces a stage
 * order or stops an earlier coroutine, so a caller must wait for one flag before the next
 * instruction if stages are to run in sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HomeEventCtrl : MonoBehaviour
{
	//! 進行状態取得.
	public bool is_lua_load { get { return is_lua_load_; } }
	public bool is_make { get { return is_make_; } }
	public bool is_download { get { return is_download_; } }
	public bool is_load { get { return is_load_; } }
	public bool is_play { get { return is_play_; } }
	public bool is_end { get { return is_end_; } }
	public bool is_reset { get { return is_reset_; } }

	//! LUAデータコントローラー.
	public HomeEventLuaControl event_lua_ctrl { get { return event_lua_ctrl_; } }

	//! ロードフラグ.
	private bool is_lua_load_ = false;
	private bool is_make_ = false;
	private bool is_download_ = false;
	private bool is_load_ = false;
	private bool is_play_ = false;
	private bool is_end_ = false;
	private bool is_reset_ = false;

	public HomeAdvMain adventure_main { set { this.adventure_main_ = value; } }
	[SerializeField]
	private HomeAdvMain adventure_main_;
	[SerializeField]
	private HomeEventLuaControl event_lua_;
	[SerializeField]
	private HomeEventLuaControl event_lua_ctrl_;
	[SerializeField]
	private HomeEventLuaLoadCtrl event_lua_load_ctrl_;

	//! LUAのダウンロードコルーチン.
	public IEnumerator lua_downLoadCoroutine(string event_name)
	{
		// With common_load false, only the event script is requested, and that request names no
		// callback, unlike the load path, which feeds the text to the Lua controller. No flag in
		// this class changes.
		yield return StartCoroutine(event_lua_load_ctrl_.DownloadLuaCoroutine(event_name, false));
		yield break;
	}

	//! LUAのロードコルーチン.
	private IEnumerator lua_loadCoroutine(string event_name)
	{
		// event_lua_load_ctrl_.load gives the Lua controller a fresh QuestEventLua before
		// downloading, so any script state loaded earlier is discarded.
		this.is_lua_load_ = false;

		//! LUAのロード.
		this.event_lua_load_ctrl_.load (event_name);

		//! データ読込のチェック.
		while (true)
		{
			// The load controller's is_end turns true only after every requested script reports
			// done, so this wait can span many frames.
			if (this.event_lua_load_ctrl_.is_end)
				break;

			yield return null;
		}

		this.is_lua_load_ = true;

		yield return null;
	}
	//! 箱を作成コルーチン.
	private IEnumerator makeCoroutine()
	{
		this.is_make_ = false;

		//! 箱を作成.
		this.event_lua_ctrl_.make ();

		//! データ読込のチェック.
		while (true)
		{
			if (this.event_lua_ctrl_.is_make)
				break;

			yield return null;
		}

		this.is_make_ = true;

		yield return null;
	}
	//! ダウンロードコルーチン.
	private IEnumerator downloadCoroutine()
	{
		this.is_download_ = false;

		//! ダウンロード開始.
		this.event_lua_ctrl_.download ();

		//! データ読込のチェック.
		while (true)
		{
			// The Lua controller's download step reports completion through is_load, the same flag
			// its load step uses.
			if (this.event_lua_ctrl_.is_load)
				break;

			yield return null;
		}

		this.is_download_ = true;

		yield return null;
	}
	//! ロードコルーチン.
	private IEnumerator loadCoroutine()
	{
		this.is_load_ = false;

		//! 読込開始.
		this.event_lua_ctrl_.load ();

		//! データ読込のチェック.
		while (true)
		{
			if (this.event_lua_ctrl_.is_load)
				break;

			yield return null;
		}

		this.is_load_ = true;

		yield return null;
	}
	//! 再生コルーチン.
	private IEnumerator playCoroutine(int lottery_index)
	{
		this.is_play_ = false;

		//! 再生開始.
		this.event_lua_ctrl_.init (lottery_index);
		// Play is sent to event_lua_ctrl_, the same controller as init and the other steps.
		this.event_lua_ctrl_.play();

		//! データ読込のチェック.
		while (true)
		{
			// is_play turns true either when the script's loop function returns true or when the
			// message control is in skip mode.
			if (this.event_lua_ctrl_.is_play)
				break;

			yield return null;
		}

		this.is_play_ = true;

		yield return null;
	}
	//! 終了コルーチン.
	private IEnumerator endCoroutine()
	{
		this.is_end_ = false;

		//! 終了.
		this.event_lua_ctrl_.end();

		//! データ読込のチェック.
		while (true)
		{
			if (this.event_lua_ctrl_.is_end)
				break;

			yield return null;
		}

		this.is_end_ = true;

		yield return null;
	}

	//! リセットコルーチン.
	private IEnumerator resetCoroutine()
	{
		this.is_reset_ = false;
		this.is_lua_load_ = false;
		this.is_make_     = false;
		this.is_download_ = false;
		this.is_load_     = false;
		this.is_play_     = false;
		this.is_end_      = false;
		this.is_reset_    = false;

		//! メッセージコントロール.
		var message_ctrl = this.adventure_main_.message_ctrl;
		// adventure_main_ must be assigned, through the serialized field or the setter, before
		// reset is called.
		message_ctrl.reset (0);

		//! 終了コールバック.
		this.is_reset_ = true;

		// Everything above runs before the first yield, and Unity's StartCoroutine runs a
		// coroutine up to its first yield at once, so is_reset is already true when reset()
		// returns.
		yield return null;
	}

	//! LUAのロード指示.
	public void lua_load(string event_name)
	{
		string log = "HomeEventCtrl.lua_load";
		this.SetLog (log);
		StartCoroutine(lua_loadCoroutine(event_name));
	}
	//! 箱を作成指示.
	public void make()
	{
		string log = "HomeEventCtrl.make";
		this.SetLog (log);
		StartCoroutine(makeCoroutine());
	}
	//! ダウンロード指示.
	public void download()
	{
		string log = "HomeEventCtrl.download";
		this.SetLog (log);
		StartCoroutine(downloadCoroutine());
	}
	//! ロード指示.
	public void load()
	{
		string log = "HomeEventCtrl.load";
		this.SetLog (log);
		StartCoroutine(loadCoroutine());
	}
	//! 再生指示.
	public void play(int lottery_index)
	{
		string log = "HomeEventCtrl.play";
		this.SetLog (log);
		StartCoroutine(playCoroutine(lottery_index));
	}
	//! 終了指示.
	public void end()
	{
		string log = "HomeEventCtrl.end";
		this.SetLog (log);
		StartCoroutine(endCoroutine());
	}
	//! リセット指示.
	public void reset()
	{
		string log = "HomeEventCtrl.reset";
		this.SetLog (log);
		StartCoroutine (resetCoroutine());
	}

	//! ログ.
	private void SetLog(string log)
	{
	}
}
