/*
 * Loads the arena boss list. Init shows the loading animation and starts the request. The
 * coroutine polls every frame until the API ends, stops the animation on both paths, and sends the
 * menu to "Failed" or "Success".
 */
using System.Collections;
using UnityEngine;

public class ArenaGetBossListConnect : MenuPrefabBase
{
	//===========================================
	// メンバ変数
	//===========================================
	ArenaMain   		main_;				// アリーナメインオブジェクト
	arenaGetBossListAPI 	listAPI_ 	= new arenaGetBossListAPI();				    // アリーナ用API
		
	//初期化
	public override void Init()
	{
		GameObject arena_manager = GameObject.Find ("ArenaMain");
		main_ = arena_manager.GetComponent<ArenaMain>();
		main_.PlayLoadingAnim();
		StartCoroutine(listCoroutine());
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

		// The loading animation is stopped on the error path as well, before "Failed".
		if(listAPI_.is_error == true) {
			main_.StopLoadingAnim();
			NextState("Failed");
			yield break;
		}

		main_.StopLoadingAnim();
		NextState("Success");
	}
}
