/*
 * Sends the menu back to another scene when it is spawned, after selecting the GemToItem shop. It
 * uses its own state_control_ with the previous scene's name; if that is null, it calls NextScene
 * with the stacked scene's name on every MenuStateController found on the scene's root objects.
 * WaitFade fades out, waits for the loading tips to play, empties the "Shop" and "Menu" pools and
 * loads the next scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopReturnScene : MenuPrefabBase
{

	void OnSpawned()
	{
		GameSystem system = GameSystem.instance;

		system.data_system.menu_system.select_shop_manage_id_ = ManageShopIDs.GemToItem;

		if (state_control_ != null) {
			state_control_.NextScene(GameSystem.instance.scene_ctrl.previous_scene.name_, 1, 201);
		} else {
			foreach( var obj in  Utility.RootObjectsOfScene )
			{

				var st_control = obj.GetComponent<MenuStateController>();

				if ( st_control != null ) {
					st_control.NextScene(GameSystem.instance.scene_ctrl.stack_scene.name_, 1, 201);
				}
			}
		}
	
	}


	IEnumerator WaitFade()
	{
		GameSystem system       = GameSystem.instance;
		Fade       fade         = GameSystem.instance.fade;

		fade.fade_out(0);
		
		while(true)
		{
			if(fade.is_end == true)
				break;
			yield return null;
		}
		
		LoadingTipsCtrl loading_tips_ctrl = system.loading_tips_ctrl;
		loading_tips_ctrl.play(Color.black, 201, true);
		
		while (true) {
			if (loading_tips_ctrl.is_play) {
				break;
			}
			yield return null;
		}

		system.pool_system.DespawnAll("Shop");
		system.pool_system.DespawnAll("Menu");

		system.scene_ctrl.nextScene();
	}
}
