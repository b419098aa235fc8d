/*
 * Clears the new marks of the current category on the server and in the local display data, then
 * rebuilds the challenge UI and moves to Success. The request is sent only when the main object
 * says some entry is new; otherwise the rebuild runs straight away. Handlers are added in
 * OnSpawned and removed in OnDespawned, so reusing the pooled object subscribes them only once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WebClient;
using WebClient.API.category;
using WebClient.API.speedrun;
using WebClient.API.informationId;
using ChallengeAPI;
using WebClient.API;

public class ChallengeResetFlagAPI : MenuPrefabBase 
{
	/// <summary>
	/// メイン
	/// </summary>
	ChallengeMain main_;
	
	/// <summary>
	/// API管理用変数
	/// </summary>
	ChallengeResetNewFlagAPI api_ = new ChallengeResetNewFlagAPI();

	// ==============================
	// 宣言閉じ

	///////////////////////////////////////////////////////////////////////////
	// 生成イベント
	void OnSpawned()
	{
		// メインオブジェクト
		var main_obj = GameObject.Find( "MenuChallengeMain" );
		main_ = main_obj.GetComponent<ChallengeMain>();

		// When nothing is new, the server call is skipped and the flag is not touched.
		if(main_.is_new_)
		{
			GameSystem.instance.loading.play();
			
			// SUCCESS
			api_.on_succeeded += RemoveNewOrder;
			
			// FAILURE
			api_.on_failed += OnFailure;
			
			// END
			api_.on_end += OnEnd;
			
			api_.Request( main_.category_type_ );
		}
		else
		{
			StartCoroutine( Reset() );
		}
	}

//	///////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// ステート移行
	/// </summary>
	/// <param name="res">レスポンス</param>
	void RemoveNewOrder(WebClient.API.achievement.resetNewFlagResponse res = null)
	{
		// 全リストのNewフラグを外す
		foreach(var data in main_.display_data_)
		{
			// Category 2 also clears entries of category 4; any other category clears only its own
			// entries.
			if(main_.category_type_ == 2)
			{
				if(data.category_type_ == 2 || data.category_type_ == 4)
				{
					data.is_new_ = 0;
				}
			}
			else
			{
				if(main_.category_type_ == data.category_type_)
				{
					data.is_new_ = 0;
				}
			}

		}

		StartCoroutine( Reset() );
	}

	IEnumerator Reset()
	{
		// This rebuilds the tabs and plates, which recomputes main_.is_new_ from the cleared
		// flags. The state changes one frame later.
		var obj = GameObject.Find( "ChallengeManager" );
		var manager = obj.GetComponent<ChallengeManager>();
		manager.ChangeChallangeUI();
		main_.push_tab_flag_ = false;

		yield return null;
		
		NextState("Success");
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

	///////////////////////////////////////////////////////////////////////////
	// 終了時処理
	void OnDespawned()
	{
		api_.on_succeeded -= RemoveNewOrder;
		api_.on_failed -= OnFailure;
		api_.on_end -= OnEnd;
	}
}
