/*
 * Loads the defence record list, or fills dummy records when ArenaMain is in offline debug mode.
 * Both paths end by moving the menu state: the online coroutine polls the API each frame and goes
 * to "Failed" or "Success", while the dummy path waits one frame and reports "Success".
 */
using System.Collections;
using UnityEngine;

public class ArenaGetDefenseRecordListConnect : MenuPrefabBase
{
	//===========================================
	// メンバ変数
	//===========================================
	ArenaMain   		main_;						// アリーナメインオブジェクト
	ArenaSystem 		arena_system_;				// アリーナシステム	
    arenaGetDefenseRecordListAPI	listAPI_ = new arenaGetDefenseRecordListAPI();				    // アリーナ用API
		
	//初期化
	public override void Init()
	{
		GameObject arena_manager = GameObject.Find ("ArenaMain");
		main_ = arena_manager.GetComponent<ArenaMain>();
		arena_system_ = GameSystem.instance.data_system.arena_system;

		if(main_.debug_offline == false) {
			main_.PlayLoadingAnim();
			StartCoroutine(listCoroutine());
		}
		else {
			// Offline, the dummy records are filled before the one-frame wait, so they are ready
			// when "Success" fires.
			arena_system_.DummyRecordData();
			StartCoroutine(DummyCoroutine());
		}
	}

	// ダミー処理
	IEnumerator DummyCoroutine()
	{
		// The one-frame wait keeps the state change out of Init, matching the deferred timing of
		// the online path.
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
