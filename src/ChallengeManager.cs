/*
 * Drives the challenge list screen. On spawn it sets up the tabs, and choosing a tab builds the
 * plate list. Once the list is built, it waits for the loading tips to stop before turning buttons
 * on and taking the back key. Plate and get-item pushes are forwarded to NextState as state names.
 * ChangeChallangeUI and RenewPlate rebuild the tabs and plates after new flags or rewards change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChallengeManager : MenuPrefabBase 
{
	/// <summary>
	/// メインクラス
	/// </summary>
	ChallengeMain main_;

	/// <summary>
	/// ゲームシステム
	/// </summary>
	GameSystem game_system_;

	/// <summary>
	/// タブマネージャー
	/// </summary>
	[SerializeField] ChallengeTabManager tab_manager_;

	/// <summary>
	/// プレートマネージャー
	/// </summary>
	[SerializeField] ChallengePlateManager plate_manager_;

	// ==============================
	// 宣言閉じ

	///////////////////////////////////////////////////////////////////////////
	// 起動イベント
	void OnSpawned()
	{
		game_system_ = GameSystem.instance;
		// Buttons stay off until FadeIn runs after the first plate list is built.
		game_system_.button_system.state = ButtonState.Off;

		var main_obj = GameObject.Find( "MenuChallengeMain" );
		main_ = main_obj.GetComponent<ChallengeMain>();

		// タブ生成
		tab_manager_.SetTabButton( main_, TabCallBack, PushcallBack );
	}

	/// <summary>
	/// タブコールバック
	/// </summary>
	private void TabCallBack()
	{
		// プレートマネージャーにリスト生成命令だす
		plate_manager_.SetPlateList( main_, PlateCallBack, PushcallBack );
	}

	/// <summary>
	/// プレートコールバック
	/// </summary>
	private void PlateCallBack()
	{
		// 外部ボタン操作可能に

		StartCoroutine( FadeIn() );
	}

	/// <summary>
	/// フェードインしたらキーをPUSHして
	/// BACKボタン処理を受けとれるようにしたい
	/// </summary>
	IEnumerator FadeIn()
	{
		// This stops the loading tips, then waits until they report they are no longer playing.
		var loading_tips_ctrl = game_system_.loading_tips_ctrl;
		loading_tips_ctrl.stop();
		
		while(true)
		{
			if( ! loading_tips_ctrl.is_play )
				break;
			
			yield return null;
		}

		game_system_.button_system.state = ButtonState.Normal;
		game_system_.button_system.back_key.enabled = true;
		// OnBackKey pops this handler again when the back key is used.
		game_system_.button_system.back_key.Push( OnBackKey );
	}

	/// <summary>
	/// 戻るボタン押したらメインのステートシーン戻りたい
	/// </summary>
	private void OnBackKey()
	{
		GameSystem.instance.sound_ctrl.PlaySE( "se_co_0003" );
		NextState( "BackButton" );
		// The key is disabled and popped after NextState, so it does nothing while the next state
		// comes up.
		game_system_.button_system.back_key.enabled = false;
		game_system_.button_system.back_key.Pop();
	}

	/// <summary>
	/// プッシュのコールバック
	/// </summary>
	private void PushcallBack( string state_name )
	{
		NextState( state_name );
	}

	/// <summary>
	/// API終了したときに呼ばれるコールバック
	/// 受け取り完了ウインドウ閉じたとき送られるコールバック
	/// </summary>
	public void ChangeChallangeUI()
	{
		// タブリセット
		tab_manager_.ResetNewFlag();
		// This redraws the tabs after their new flags are reset.
		tab_manager_.ReDesignTab();

		RenewPlate();
	}

	/// <summary>
	/// プレート更新
	/// </summary>
	public void RenewPlate()
	{
		// Assets and memory left by the despawned plates are freed before the list is built again.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();

		// プレートマネージャーにリスト生成命令だす
		plate_manager_.SetPlateList( main_, null, PushcallBack, true );
		// No finish callback is passed, so FadeIn does not run again. Passing true makes the tabs
		// get fresh clear counts.
		game_system_.button_system.state = ButtonState.Normal;
	}

	public void WaitRewardGet()
	{
		// The back key is enabled again one frame after this call, through the game system's
		// coroutine manager.
		GameSystem.instance.coroutine_manager.Run( WaitReturnMainState() );
	}
	
	private IEnumerator WaitReturnMainState()
	{
		yield return null;

		GameSystem.instance.button_system.back_key.enabled = true;
	}
}
