/*
 * Popup window that opens with an animation, keeps its grid and scroll view laid out while the
 * animation runs, then resets its scroll list. Start does the first open. OnEnable reopens the
 * window on later activations. The back button or back key closes it and sends the menu to its
 * "Back" state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 超速過負荷ウィンドウ
public class ArenaComboWindow : PopupBase
{
	//*********************************************************************
	// 定義宣言
	//*********************************************************************
	
	const int grid_x  = 450;		// スクロールグリッドの横幅
	const int grid_y  = 150;		// スクロールグリッドの縦幅
	const int max_rare = 6;			// レアリティ数

	//*********************************************************************
	// メンバ変数定義
	//*********************************************************************
	bool			is_start;					// 開始フラグ

	[SerializeField]
	MenuPrefabBase	menu_base_;					// メニューベース

	[SerializeField]
	UIScrollView    ui_scroll_view_;			// スクロールビュー

	[SerializeField]	
	UIGrid			grid_;						// グリッド

	[SerializeField]
	ScrollList		scroll_list_;				// スクロールリスト

	//*********************************************************************
	// メンバ関数定義
	//*********************************************************************

	// 開始処理
	public void Start()
	{
		// The window begins with zero vertical scale before Open is called.
		transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);
		Open();
		// is_start stops OnEnable from opening the window a second time. Unity calls OnEnable
		// before Start, so the first activation is handled here instead.
		is_start = true;
		StartCoroutine(Opened());
	}

	// ダイアログが開く際のコールチン処理
	IEnumerator Opened()
	{
		while(true) {
			// Until the open animation ends, the grid is repositioned and the scroll view reset
			// every frame so the content follows the changing size.
			if(_animation.isEnd() == true)
				break;
			grid_.Reposition();
            ui_scroll_view_.ResetPosition();
			yield return null;
		}
		
		//表示物の基礎位置を決める
		SetScrollList();

		//リストの初期化
		InitList();

		ui_scroll_view_.ResetPosition();
	}

	// スクロールリストの設定
	void SetScrollList()
	{
		// Empties the scroll list's entries before InitList runs.
		scroll_list_.scroll_list_.Clear();
	}

	// リストの初期化
	void InitList()
	{
	}

	// リセット
	void Reset()
	{
	}
	
	// 起動
	void OnEnable()
	{
		// Runs only on re-enable after Start has run. It plays the open sound and restarts the
		// same open sequence.
		if(is_start == true) {
		    GameSystem.instance.sound_ctrl.PlaySE("se_co_0006", false);
			Open();
			Reset();
			StartCoroutine(Opened());
		}
	}

	// バックキー処理
	protected override void OnBackKey()
	{
		PushBackButton();
	}

	// 戻るボタン
	public void PushBackButton()
	{
		GameSystem.instance.sound_ctrl.PlaySE("se_co_0003", false);
		// The menu state only changes after Close finishes, through BackButtonCallBack.
		Close(BackButtonCallBack);
	}
	
	// 戻るボタンコールバック処理
	void BackButtonCallBack()
	{
		menu_base_.NextState("Back");
	}
}
