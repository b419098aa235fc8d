/*
 * Fetches the arena top info. Init starts the loading animation and a coroutine that polls the
 * request each frame. On either outcome the animation is stopped and the menu moves to "Failed" or
 * "Success".
 */
using System.Collections;
using UnityEngine;

public class ArenaGetTopInfoConnect : MenuPrefabBase
{
	//===========================================
	// メンバ変数
	//===========================================
	ArenaMain   		main_;				// アリーナメインオブジェクト
    arenaGetTopInfoAPI	listAPI_ = new arenaGetTopInfoAPI();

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

		if(listAPI_.is_error == true) {
			main_.StopLoadingAnim();
			NextState("Failed");
			yield break;
		}

		main_.StopLoadingAnim();
		NextState("Success");
	}
}
