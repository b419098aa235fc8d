/*
 * Gacha menu state that waits one frame, asks MenuGachaMain whether the selected draw can be
 * played, and moves to a state named for the result: "Success" for Ok_, otherwise a shortage or
 * full state. For a gem shortage it first records the gacha scene as the return scene and the gem
 * payment shop in the menu system. For full storage it stores which kind is full on MenuGachaMain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuGachaLotteryCheck : MenuPrefabBase{
	private MenuGachaMain main_;


	public override void Init(){
		GameObject temp = GameObject.Find("MenuGachaMain");
		main_ = temp.GetComponent<MenuGachaMain>();
		StartCoroutine(listCoroutine());
	}

	private IEnumerator listCoroutine(){

		yield return null;

		string next = "Success";

		//抽選可能かチェック
		MenuGachaMain.IsPlayGachaResult result = main_.IsPlayGacha();
		switch( result )
		{
		case MenuGachaMain.IsPlayGachaResult.GemShortage_:
			GameSystem.instance.data_system.menu_system.back_scene_ = "Menu_Gacha";
			GameSystem.instance.data_system.menu_system.select_shop_manage_id_ = ManageShopIDs.Payment_Gem;
			next = "GemShortage";
			break;
	
		case MenuGachaMain.IsPlayGachaResult.FriendShortage_:
			next = "FriendShortage";
			break;

		case MenuGachaMain.IsPlayGachaResult.CostumeFull_:
			main_.memoria_full = GachaMemoriaFull.Costume_ ;
			next = "CostumeFull";
			break;

		case MenuGachaMain.IsPlayGachaResult.WeaponFull_:
			main_.memoria_full = GachaMemoriaFull.Weapon_ ;
			next = "WeaponFull";
			break;
		}

		NextState(next);

		yield return null;
	}

	/// <summary>
	/// Waits for the fade to end, turns buttons back on, empties the "Character" and "Menu" pools,
	/// runs the end-scene callback of each root MenuStateController, then switches to scene_name.
	/// </summary>
	private IEnumerator EndFadeWait( string scene_name )
	{
		while( !Fade.instance.is_end ){
			yield return null;
		}

		GameSystem.instance.button_system.state = ButtonState.All ;

		GameSystem.instance.pool_system.DespawnAll("Character");
		GameSystem.instance.pool_system.DespawnAll("Menu");
		//  ステートコントローラーのコールバックは確実に呼ぶ
		foreach( GameObject root in Utility.RootObjectsOfScene ){
			MenuStateController state_ctrl = root.GetComponent<MenuStateController>();
			if( state_ctrl != null && state_ctrl.end_scene_call_back_ != null ){
				state_ctrl.end_scene_call_back_();
			}
		}
		GameSystem.instance.scene_ctrl.setScene( scene_name , true );
	}
}
