/*
 * Claims the reward of the challenge chosen on the plate list through a web request, and moves the
 * menu state by the result. OnSpawned subscribes the three handlers, shows loading and sends the
 * achievement id stored on the main object. OnDespawned unsubscribes them, so reusing the pooled
 * object does not add a second set.
 */
using UnityEngine;
using WebClient;
using WebClient.API.category;
using WebClient.API.speedrun;
using WebClient.API.informationId;
using ChallengeAPI;
using WebClient.API;

public class ChallengeGetRewardAPI : MenuPrefabBase 
{
	/// <summary>
	/// API管理用変数
	/// </summary>
	ChallengeAPI.ChallengeGetRewardAPI api_ = new ChallengeAPI.ChallengeGetRewardAPI();

	// ==============================
	// 宣言閉じ

	///////////////////////////////////////////////////////////////////////////
	// 生成イベント
	public void OnSpawned()
	{
		// メインオブジェクト
		var main_obj = GameObject.Find( "MenuChallengeMain" );
		var main = main_obj.GetComponent<ChallengeMain>();

		GameSystem.instance.loading.play();

		// SUCCESS
		api_.on_succeeded += OnSuccess;

		// FAILURE
		api_.on_failed += OnFailure;

		// END
		api_.on_end += OnEnd;

		// achievement_id_ is written by the plate manager when a plate or its get button is
		// pushed.
		api_.Request( main.achievement_id_ );
	}

//	///////////////////////////////////////////////////////////////////////////
	// 成功時処理
	void OnSuccess( WebClient.API.achievement.getRewardResponse res )
	{
		// 新規限定召喚グループがない場合は普通に進む
		if(res.summon_info.Count == 0)
		{
			// An empty summon list goes straight to Success. Otherwise the list is only stored on
			// the menu system, and this method sets no state.
			NextState("Success");
		}
		else
		{
			GameSystem.instance.data_system.menu_system.summon_info = res.summon_info;
		}

	}
	
	void OnFailure( WebClient.API.ErrorClass error_in )
	{
		// 失敗したときのダイアログを表示
		NextState( "Failure" );
	}

	void OnEnd()
	{
		// This runs after success or failure and hides the loading display.
		GameSystem.instance.loading.end();
	}

//	///////////////////////////////////////////////////////////////////////////
	// 終了時処理
	void OnDespawned()
	{
		api_.on_succeeded -= OnSuccess;
		api_.on_failed -= OnFailure;
		api_.on_end -= OnEnd;
	}
}
