/*
 * Prepares a home event through the Lua controller in two coroutines. download runs the
 * controller's make step and then its download step, polling each completion flag every frame with
 * one extra frame after each, and then raises is_down_load. load runs the controller's load step
 * and raises is_end once that controller reports is_load.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class HomeEventLoadControl : MonoBehaviour
{
	//! ロード状態取得.
	public bool is_down_load { get { return this.is_down_load_; } }
	public bool is_end { get { return this.is_end_; } }

	private bool is_down_load_ = false;
	private bool is_end_ = false;

	//! 函.
	[SerializeField]
	private HomeEventLuaControl home_event_lua_ctrl_;

	public void download()
	{
		StartCoroutine(downloadCoroutine());
	}
	public void load(int in_quest_wave_id)                     
	{
		StartCoroutine(loadCoroutine(in_quest_wave_id));
	}

	//! ダウンロードコルーチン.
	private IEnumerator downloadCoroutine()
	{
		this.is_down_load_ = false;

        //! 箱.
        //========================================================================

		//! 箱を作成.
		this.home_event_lua_ctrl_.make();

		//! データ読込のチェック.
		while (true)
		{
			if (this.home_event_lua_ctrl_.is_make)
				break;

			yield return null;
		}
		yield return null;

        //! ダウンロード.
        //========================================================================

		//! ダウンロード開始.
		this.home_event_lua_ctrl_.download();

		//! データ読込のチェック.
		while (true)
		{
			// Download completion is read from is_load, the flag the Lua controller's download
			// step sets.
			if (this.home_event_lua_ctrl_.is_load)
				break;

			yield return null;
		}
		yield return null;

		this.is_down_load_ = true;

		yield return null;
	}

	//! ロードコルーチン.
	private IEnumerator loadCoroutine(int in_quest_wave_id)
	{
		this.is_end_ = false;

		//! 読込開始.
		this.home_event_lua_ctrl_.load();

		//! データ読込のチェック.
		while (true)
		{
			if (this.home_event_lua_ctrl_.is_load)
				break;

			yield return null;
		}

		this.is_end_ = true;

		yield return null;
	}
}
