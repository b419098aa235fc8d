/*
 * Runs the arena's opening sequence, then advances the menu with "Next". The sequence starts the
 * figure, waits for it to load, resets it to default settings hidden, and waits until the loading
 * tips stop playing. ArenaMain is found by GameObject name in Start, before the sequence runs.
 */
using UnityEngine;
using System.Collections;

// アリーナ初期処理
public class ArenaInit : MonoBehaviour
{
	ArenaMain main_;	// アリーナメイン

	[SerializeField]
	MenuPrefabBase menu_base_;		// メニューベース

	// 初期化
	void Start () 
	{
		//アリーナメインスクリプト取得
		GameObject arena_manager = GameObject.Find ("ArenaMain");
		main_ = arena_manager.GetComponent<ArenaMain>();

		// Init runs on the shared coroutine manager, with NextState handed over as the callback
		// argument.
		GameSystem.instance.coroutine_manager.Run(Init(), NextState, null);
	}

	// 起動
	void OnSpawned()
	{
	}
	
	// 非起動
	void OnDespawned()
	{
	}

	// 初期化
	private IEnumerator Init()
	{
		// フィギュアの起動
		main_.InitFigure();

		// フィギュアのロード完了するまで待機
		while(true) {
			if(main_.IsLoadFigure() == true)
				break;
			yield return null;
		}
		
		// キャラタイプ、モード、アセットタイプ、オブジェクト有効を初期化
		main_.SetFigureTypeDefault();
		// The figure is reset to defaults and hidden before the loading tips finish, so it does
		// not appear until a later state shows it.
		main_.SetFigureActive(false);
		
		// ローディング表示が終わるまで待機
		while(true) {
			if(!GameSystem.instance.loading_tips_ctrl.is_play)
				break;
			yield return null;
		}
		
		// One more frame passes after the tips end before Init finishes.
		yield return null;
	}

	// 次の状態へ進める
	private void NextState()
	{
		menu_base_.NextState("Next");
	}
};
