/*
 * Loads the matching opponent list. Init shows the loading animation and starts a coroutine that
 * polls the request each frame. On either outcome it stops the animation and advances the menu to
 * "Failed" or "Success".
 */
using System.Collections;
using UnityEngine;

public class ArenaGetMatchingListConnect : MenuPrefabBase
{
	//===========================================
	// メンバ変数
	//===========================================
	ArenaMain   		main_;				// アリーナメインオブジェクト
    arenaGetMatchingListAPI    	    listAPI_        = new arenaGetMatchingListAPI();				// アリーナ用API
		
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
