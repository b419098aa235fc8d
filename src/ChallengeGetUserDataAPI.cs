/*
 * Refreshes the user data when the object is enabled and passes it to the status bars in the top
 * right of the challenge menu. The coroutine runs on the game system's coroutine manager. It shows
 * loading, sends the request and polls is_end once per frame. Then it hides loading and hands the
 * user parameters to the bars named Stamina, BattlePoint and Jem.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ChallengeAPI;
using WebClient.API;
using WebClient;

public class ChallengeGetUserDataAPI : MenuPrefabBase 
{
	/// <summary>
	/// GameSystem
	/// </summary>
	GameSystem	game_system_;
	
	/// <summary>
	/// API管理用変数
	/// </summary>
	getUserDataAPI API_ = new getUserDataAPI();
	
	// ==============================
	// 宣言閉じ
	
	///////////////////////////////////////////////////////////////////////////
	// 生成イベント
	public void OnEnable()
	{
		// GameSystem取得
		game_system_ = GameSystem.instance;		

		// メインステート動作
		game_system_.coroutine_manager.Run( stateCoroutine() );
	}
	
	/// <summary>
	/// 更新イベント
	/// </summary>
	public void OnUpdate()
	{
	}
	
	///////////////////////////////////////////////////////////////////////////
	// ステート動作
	System.Collections.IEnumerator stateCoroutine()
	{
		// ローディング開始
		game_system_.loading.play();
		
		// API作成
		API_.Request();
		
		// 応答待機
		while(true)
		{
			// 応答待機
			if (API_.is_end)
				break;
			
			// 1フレーム待ち
			yield return null;
		}
		
		// ローディング終了
		game_system_.loading.end();

		// This is read only after is_end, when the request has finished.
		UserParam u_param = game_system_.data_system.user_param;
		
		// 上クラス設定
		{
			// This is an absolute hierarchy path. Find returns null when an object is missing, so
			// the chained GetComponent throws if the layout lacks these objects.
			string common_ui_parent = "/MenuChallengeMain/body/UI/body/UICamera/base/UITop/TopRightAnchor/";
			GameObject.Find( common_ui_parent + "Stamina").GetComponent<MenuStatusBar>().SetParam( u_param );
			GameObject.Find( common_ui_parent + "BattlePoint").GetComponent<MenuStatusBar>().SetParam( u_param );
			GameObject.Find( common_ui_parent + "Jem").GetComponent<MenuStatusBar>().SetParam( u_param );
		}
		
		yield return null;
	}
}
