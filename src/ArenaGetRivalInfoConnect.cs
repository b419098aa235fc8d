/*
 * Requests a rival's info for the opponent selected in ArenaSystem. Unlike the other connectors,
 * it never changes the menu state. Callers poll IsConnect until it returns false, then check
 * IsSuccess. connect_ is set true in Init and cleared when either the request or the offline dummy
 * path ends.
 */
using System.Collections;
using UnityEngine;

public class ArenaGetRivalInfoConnect : MenuPrefabBase
{
	//===========================================
	// メンバ変数
	//===========================================
	ArenaMain   		main_;				// アリーナメインオブジェクト
	ArenaSystem			arena_system_;
    arenaGetRivalInfoAPI	listAPI_ = new arenaGetRivalInfoAPI();		// api	
	/// <summary>
	/// Captured from select_enemy_id in Init, so a later change to the selection does not affect a
	/// request already running.
	/// </summary>
	int opponent_user_id_;	// 相手のユーザーID
	bool	            connect_;				// 通信中フラグ
	bool	            success_;				// 成功フラグ

	//初期化
	public override void Init()
	{
		GameObject arena_manager = GameObject.Find ("ArenaMain");
		main_ = arena_manager.GetComponent<ArenaMain>();
		arena_system_ = GameSystem.instance.data_system.arena_system;
		connect_ = true;
		// success_ is cleared up front so an earlier result is not read while this request runs.
		success_ = false;
		if(main_.debug_offline == false)
		{
			main_.PlayLoadingAnim();
			opponent_user_id_ = arena_system_.select_enemy_id;
			StartCoroutine(listCoroutine());
		}
		else
		{
			arena_system_.DummyRewardData();
			StartCoroutine(DummyCoroutine());
		}
	}

	// ダミー処理
	IEnumerator DummyCoroutine()
	{
		yield return null;
		// The offline path only clears connect_, so IsSuccess stays false after it.
		connect_ = false;
	}

	// アリーナ検索
	IEnumerator listCoroutine()
	{
		listAPI_.Request(opponent_user_id_);
		
		while(true) {
			if(listAPI_.is_end == true)
				break;
			yield return null;
		}

		if(listAPI_.is_error == true) {
			main_.StopLoadingAnim();
			// On error the loading animation stops and both flags clear, with no state change; the
			// poller decides what to do.
			connect_ = false;
			success_ = false;
			yield break;
		}

		main_.StopLoadingAnim();
		connect_ = false;
		success_ = true;
	}

	// 通信状態を返す
	public bool IsConnect()
	{
		return connect_;
	}

	// 成功状態を返す
	public bool IsSuccess()
	{
		return success_;
	}
}
