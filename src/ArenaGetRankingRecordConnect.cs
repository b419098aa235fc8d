/*
 * Loads the ranking record. Online, it shows the loading animation and polls the request each
 * frame. It then advances the menu to "Failed" or "Success". In offline debug mode it only waits
 * one frame and reports "Success", without preparing any dummy data first.
 */
using System.Collections;
using UnityEngine;

public class ArenaGetRankingRecordConnect : MenuPrefabBase
{
	//===========================================
	// メンバ変数
	//===========================================
	ArenaMain   		main_;						// アリーナメインオブジェクト
    arenaGetRankingRecordAPI	listAPI_        = new arenaGetRankingRecordAPI();				    // アリーナ用API
		
	//初期化
	public override void Init()
	{
		GameObject arena_manager = GameObject.Find ("ArenaMain");
		main_ = arena_manager.GetComponent<ArenaMain>();

		// The offline branch neither starts the loading animation nor calls a dummy filler.
		if(main_.debug_offline == false) {
			main_.PlayLoadingAnim();
			StartCoroutine(listCoroutine());
		}
		else {
			StartCoroutine(DummyCoroutine());
		}
	}

	// ダミー処理
	IEnumerator DummyCoroutine()
	{
		yield return null;
		NextState("Success");
	}

	// アリーナ検索
	IEnumerator listCoroutine()
	{
		listAPI_.Request();
		
		while(true) {
			if(listAPI_.is_end == true)
				break;
			yield return null;
		}

		if(listAPI_.is_error == true) {
			main_.StopLoadingAnim();
			NextState("Failed");
			yield break;
		}

		main_.StopLoadingAnim();
		NextState("Success");
	}
}
