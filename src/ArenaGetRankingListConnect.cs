/*
 * Fetches one page of the arena ranking, either starting from a rank or from an offset, depending
 * on ArenaSystem's search mode. Init sets connect_ and starts one of two coroutines; each polls
 * its API each frame. Each then clears connect_, records success_ and moves the menu to "Failed"
 * or "Success". Other code can poll IsConnect and IsSuccess, and can read and clear need_reload.
 */
using System.Collections;
using UnityEngine;

public class ArenaGetRankingListConnect : MenuPrefabBase
{
	//===========================================
	// メンバ変数
	//===========================================
	ArenaMain   		main_;				// アリーナメインオブジェクト
	ArenaSystem 		arena_system_;				// アリーナシステム
	bool	            connect_;				// 通信中フラグ
	bool	            success_;				// 成功フラグ
	/// <summary>
	/// Set true after every successful fetch and never cleared here, so a reader resets it through
	/// need_reload once the list is rebuilt.
	/// </summary>
	bool	            need_reload_;

	// 表示上限定義
	int RANKING_VIEW_WIDTH = 50;

    arenaGetRankingListAPI	        listAPI_            = new arenaGetRankingListAPI();				    // アリーナ用API
    arenaGetRankingListOffsetAPI	listOffsetAPI_      = new arenaGetRankingListOffsetAPI();				    // アリーナ用API

	// スクロールを読み込み直す必要があるか
	public bool need_reload
	{
		get {return need_reload_;}
		set {need_reload_ = value;}
	}
		
	//初期化
	public override void Init()
	{
		GameObject arena_manager = GameObject.Find ("ArenaMain");
		main_ = arena_manager.GetComponent<ArenaMain>();
		arena_system_ = GameSystem.instance.data_system.arena_system;
		bool search_mode = arena_system_.ranking_search_mode_offset;
		// connect_ stays true from here until either coroutine finishes; success_ starts false so
		// a poll mid-request reads as not yet successful.
		connect_ = true;
		success_ = false;
		main_.PlayLoadingAnim();
		// The offset request uses select_search_offset; the rank request uses select_search_rank.
		// Both ask for RANKING_VIEW_WIDTH rows.
		if(search_mode) {
			StartCoroutine(listOffsetCoroutine());
		}
		else {
			StartCoroutine(listCoroutine());
		}
	}

	// ランキング検索
	IEnumerator listCoroutine()
	{
        listAPI_.Request(arena_system_.select_search_rank, RANKING_VIEW_WIDTH);
		
		while(true) {
			if(listAPI_.is_end == true)
				break;
			yield return null;
		}

		if(listAPI_.is_error == true) {
			main_.StopLoadingAnim();
			// On error both flags are cleared before "Failed", so pollers see a finished,
			// unsuccessful request.
			connect_ = false;
			success_ = false;
			NextState("Failed");
			yield break;
		}

		main_.StopLoadingAnim();

		connect_ = false;
		success_ = true;
		// need_reload_ is raised before "Success" so the next state can see fresh data is waiting.
		need_reload_ = true;
		NextState("Success");
	}

	IEnumerator listOffsetCoroutine()
	{
		listOffsetAPI_.Request(arena_system_.select_search_offset, RANKING_VIEW_WIDTH);
		
		while(true) {
			if(listOffsetAPI_.is_end == true)
				break;
			yield return null;
		}
		
		if(listOffsetAPI_.is_error == true) {
			main_.StopLoadingAnim();
			connect_ = false;
			success_ = false;
			NextState("Failed");
			yield break;
		}
		
		main_.StopLoadingAnim();
		
		connect_ = false;
		success_ = true;
		need_reload_ = true;
		NextState("Success");
		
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
