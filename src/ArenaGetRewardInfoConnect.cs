/*
 * Loads reward information for the arena. Online, the request is polled every frame, and the
 * loading animation is stopped before moving to "Failed" or "Success". In offline debug mode,
 * ArenaSystem's dummy reward data is filled first, then "Success" follows after a one-frame wait.
 */
using System.Collections;
using UnityEngine;

public class ArenaGetRewardInfoConnect : MenuPrefabBase
{
	//===========================================
	// メンバ変数
	//===========================================
	ArenaMain   		main_;				// アリーナメインオブジェクト
	ArenaSystem			arena_system_;
    arenaGetRewardInfoAPI	listAPI_ = new arenaGetRewardInfoAPI();

	//初期化
	public override void Init()
	{
		GameObject arena_manager = GameObject.Find ("ArenaMain");
		main_ = arena_manager.GetComponent<ArenaMain>();
		arena_system_ = GameSystem.instance.data_system.arena_system;
		if(main_.debug_offline == false)
		{
			main_.PlayLoadingAnim();
			StartCoroutine(listCoroutine());
		}
		else
		{
			// Dummy data is filled before the wait so it is in place when the next state reads it.
			arena_system_.DummyRewardData();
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
