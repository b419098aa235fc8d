/*
 * Asks the current HomeMain to set badge data and moves to the next state from the callback.
 * Because SetBadgeData invokes the callback at once, this happens within Start.
 */
using UnityEngine;
using AssemblyCSharp;
using Facebook.Unity;
using WebClient.Struct;

//============================================
//* HomeSetBadge
//============================================
public class HomeSetBadge :  MenuPrefabBase
{
	//============================================
	// Unity メソッド
	//============================================
	void Start ()
	{
		HomeMain									home_main						= null;
		// Requires the current scene main to be a HomeMain.
		home_main									= (MenuMainBase.current_scene_main as HomeMain);
		home_main.SetBadgeData(EndSetBadge);
	}

	//============================================
	// Internal メソッド
	//============================================
	// バッジ取得終了後の処理
	public void EndSetBadge()
	{
		NextState();
	}

}
